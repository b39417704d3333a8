/*
 * Loads a Texture2D by name from Resources; texture stays null when nothing matches.
 */
using UnityEngine;

namespace SylaVio{
    public class TextureLoader
    {
        public Texture2D texture;

        public TextureLoader (string textureName)
        {
            texture = Resources.Load<Texture2D> (textureName);
        }
    }
}
