/*
 * A camera image effect that finds every class in its own assembly implementing
 * IRenderShaderHandler, creates one instance of each and forwards rendering to the one at the
 * selected index. The handlers property builds that list lazily on first use and fills the
 * serialized name array from it. Awake and OnEnable pick the current handler, Update feeds it an
 * offset taken from the transform's z position each frame, and the handlers call back through the
 * delegate methods at the bottom.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace SylaVio {
    [ExecuteInEditMode]
    [AddComponentMenu("Image Effects/SylaVio/ShaderView")]
    public class ShaderView : MonoBehaviour, IRenderShaderDelegate {
        private float speed;

        private float m_offset;

        private IRenderShaderHandler handler;

        private List<IRenderShaderHandler> m_handlers;

        [SerializeField] private int m_currentShaderIndex;

        [SerializeField] private string[] m_shaderNames;

        [SerializeField] private float m_scale = 1f;

        [SerializeField] private float m_divider = 11.14f;

        [SerializeField] private float sourceAlpha = 0f;

        private Camera m_camera;

        private Vector3 mLastPosition = new Vector3(0f, 0f, 0f);

        [SerializeField] private bool m_alphaOnStart = true;

        private List<IRenderShaderHandler> handlers { get {
            if (m_handlers == null) {
                m_handlers = new List<IRenderShaderHandler>();
                // Types that throw while being created or named are printed and skipped; a handler
                // with an empty name is dropped without Init, so it never receives this component
                // as its delegate.
                foreach (Type item in from mytype in Assembly.GetExecutingAssembly().GetTypes()
                    where mytype.GetInterfaces().Contains(typeof(IRenderShaderHandler))
                    select mytype) {
                    try {
                        IRenderShaderHandler renderShaderHandler = (IRenderShaderHandler)Activator.CreateInstance(item);
                        string name = renderShaderHandler.GetName();
                        if (name.Length > 0) {
                            renderShaderHandler.Init(this);
                            m_handlers.Add(renderShaderHandler);
                        }
                    } catch (Exception exception) {
                        print(exception.Message);
                    }
                }
                // Built from the handlers that were kept, so an index into the name array is also
                // an index into the handler list.
                m_shaderNames = (from item in m_handlers
                    select item.GetName()).ToArray();
            }
            return m_handlers;
        } }

        public int currentShaderIndex { get {
            return m_currentShaderIndex;
        } set {
            // Only an index below the count that differs from the current one switches handlers;
            // the old handler gets OnEnd before the new one gets OnStart.
            if (value < handlers.Count && value != m_currentShaderIndex) {
                m_currentShaderIndex = value;
                if (handler != null) {
                    handler.OnEnd();
                }
                handler = handlers.ElementAt(value);
                handler.OnStart();
            }
        } }

        public float scale { get {
            return m_scale;
        } set {
            m_scale = value;
            if (handler != null) {
                handler.OnScaleUpdated(m_scale);
            }
        } }

        public bool alphaOnStart { get {
            return m_alphaOnStart;
        } set {
            // Setting the same value again would save the forced alpha over the saved one.
            if (value != m_alphaOnStart) {
                m_alphaOnStart = value;
                SetupCameraBackground(m_alphaOnStart);
            }
        } }

        private Camera camera { get {
            if (m_camera == null) {
                m_camera = GetComponent<Camera>();
            }
            return m_camera;
        } }

        private void Awake() {
            if (!SystemInfo.supportsImageEffects) {
                enabled = false;
                return;
            }
            ResetCurrentHandler();
            // Screen.dpi reports 0 when unknown, so 96 is assumed. At 96 dpi InverseLerp gives
            // 24/288 ≈ 0.083 and the scale becomes 3.7 − 1.2 × 0.083 ≈ 3.6.
            float density = Screen.dpi;
            if (density == 0f) {
                density = 96f;
            }
            density = Mathf.InverseLerp(72f, 360f, density);
            m_scale = Mathf.Lerp(3.7f, 2.5f, density);
            // At 1920×1080 the divider is 6.5 × 1.78 ≈ 11.6.
            m_divider = 6.5f * ((float)Screen.width / Screen.height);
        }

        private void Start() {
            SetupCameraBackground(m_alphaOnStart);
        }

        private void OnEnable() {
            ResetCurrentHandler();
        }

        /// <summary>
        /// With no handler selected the image is copied through unchanged.
        /// </summary>
        public void OnRenderImage(RenderTexture src, RenderTexture dest) {
            if (handler != null) {
                handler.OnRenderImage(src, dest);
            } else {
                Graphics.Blit(src, dest);
            }
        }

        private void Update() {
            // Divides by a fixed 0.1 rather than the frame time.
            speed = (transform.position - mLastPosition).magnitude / 0.1f;
            mLastPosition = transform.position;
            // For example, z = 23.2 with a divider of 11.6 gives an offset of 2.
            m_offset = transform.position.z / m_divider;
            if (handler != null) {
                handler.QuickUpdateMaterial(m_offset);
            }
        }

        private void ResetCurrentHandler() {
            // Unlike the index setter this does not call OnStart, and an out-of-range index leaves
            // the previous handler in place.
            if (m_currentShaderIndex < handlers.Count) {
                handler = handlers.ElementAt(m_currentShaderIndex);
                handler.OnScaleUpdated(m_scale);
            }
        }

        /// <summary>
        /// True saves the current background alpha before forcing it to 1; false restores that
        /// saved alpha.
        /// </summary>
        private void SetupCameraBackground(bool value) {
            if (camera != null) {
                if (value) {
                    sourceAlpha = camera.backgroundColor.a;
                    camera.backgroundColor = new Color(camera.backgroundColor.r, camera.backgroundColor.g, camera.backgroundColor.b, 1f);
                } else {
                    camera.backgroundColor = new Color(camera.backgroundColor.r, camera.backgroundColor.g, camera.backgroundColor.b, sourceAlpha);
                }
            } else {
                Debug.LogWarning("Camera not found");
            }
        }

        /// <summary>
        /// Goes through the scale setter so the active handler is told via OnScaleUpdated.
        /// </summary>
        public void OnScaleChanged(float scale) {
            this.scale = scale;
        }

        public void QuickUpdateMaterial(float offset) {
            // Update replaces this value from the transform position on the next frame.
            m_offset = offset;
        }

        public void OnChangeViewport(Rect viewport) {
            camera.pixelRect = viewport;
        }
    }
}
