using UnityEngine;

namespace SylaVio{
    /// <summary>
    /// Draws the frame through the stitch shader, with its pattern texture scaled by the view's scale and
    /// shifted by its offset.
    /// </summary>
    public class StitchHandler:StitchBaseHandler
    {
        public StitchHandler ()
        {
            shaderName = "SylaVio/Stitch";
            textureName = "Stitch";
            defaultScale = 3f;
        }

        public override void Init(IRenderShaderDelegate renderDelegate)
        {
            base.Init (renderDelegate);
            material.SetTexture ("_StitchTex", textureLoader.texture);
        }

        public override string GetName ()
        {
            return "Stitch";
        }

        public override void OnScaleUpdated (float scale)
        {
            material.SetFloat ("_Scale", scale);
        }

        public override void QuickUpdateMaterial(float offset)
        {
            material.SetFloat ("_Offset", offset);
        }
    }
}
