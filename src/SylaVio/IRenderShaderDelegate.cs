/*
 * Callback handed to a handler's Init; it receives a float scale.
 */
namespace SylaVio{
    public interface IRenderShaderDelegate
    {
        void OnScaleChanged (float scale);
    }
}
