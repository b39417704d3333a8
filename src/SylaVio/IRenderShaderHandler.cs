/*
 * One named image effect: Init takes the delegate; StitchHandler, for one, stores scale and offset
 * calls as material floats.
 */
using UnityEngine;

namespace SylaVio{
    public interface IRenderShaderHandler
    {
        string GetName ();

        void Init (IRenderShaderDelegate renderDelegate);

        void OnScaleUpdated (float scale);

        void QuickUpdateMaterial (float offset);

        void OnRenderImage (RenderTexture src, RenderTexture dest);

        void OnStart ();

        void OnEnd ();
    }
}
