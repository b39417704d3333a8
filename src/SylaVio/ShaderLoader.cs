using System;
using UnityEngine;

namespace SylaVio{
    public class ShaderLoader
    {
        public Shader shader;

        /// <summary>
        /// A required shader that the engine can't find throws, so ShaderView's discovery prints and
        /// skips its handler.
        /// </summary>
        public ShaderLoader (string shaderName, bool required)
        {
            shader = Shader.Find (shaderName);
            if (shader == null && required) {
                throw new Exception ("Shader not found: " + shaderName);
            }
        }
    }
}
