/*
 * Base render handler that loads a shader and texture from names subclasses set, builds a material
 * from the shader and keeps the delegate. Rendering blits each frame through that material.
 * OnStart passes defaultScale to the delegate, and the other virtual hooks do nothing here.
 */
using UnityEngine;

namespace SylaVio{
    public class StitchBaseHandler:IRenderShaderHandler
    {
        protected string textureName;
        protected string shaderName;

        protected int itemWidth;
        protected float defaultScale;

    protected TextureLoader textureLoader;
        protected ShaderLoader shaderLoader;
        protected Material material;

        protected Vector4 resolution;
        private IRenderShaderDelegate renderDelegate;

        public StitchBaseHandler ()
        {
        }

        /// <summary>
        /// shaderName and textureName must be set before this runs. Init must run before
        /// OnRenderImage or OnStart, which use material and renderDelegate.
        /// </summary>
        public virtual void Init(IRenderShaderDelegate renderDelegate)
        {
            shaderLoader = new ShaderLoader (shaderName, true);
            textureLoader = new TextureLoader (textureName);

            material = new Material(shaderLoader.shader);
            // DontSave keeps this runtime-created material out of saved scenes.
            material.hideFlags = HideFlags.DontSave;

            this.renderDelegate = renderDelegate;
        }

        public virtual string GetName ()
        {
            return string.Empty;
        }

        public virtual void OnScaleUpdated (float scale)
        {

        }

        public virtual void QuickUpdateMaterial(float offset)
        {

        }

        public virtual void OnRenderImage (RenderTexture src, RenderTexture dest)
        {
            Graphics.Blit(src, dest, material);
        }

        public virtual void OnStart()
        {
            renderDelegate.OnScaleChanged (defaultScale);
        }

        public virtual void OnEnd()
        {

        }

    }
}
