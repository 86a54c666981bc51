using UnityEngine;
using UnityEngine.UI;

namespace VRStandardAssets.Utils
{
    public class VRFPSCounter : MonoBehaviour
    {
        float m_DeltaTime;
        // The Text element that is presenting the FPS.
        Text m_Text;
        const float k_SmoothingCoef = 0.1f;
        // Use this for initialization
        void Start()
        {
            m_Text = GetComponent<Text>();
        }
        // Update the FPS count periodically.
        void Update()
        {
            // Moving average that shifts 10% toward each new frame time, e.g. 0.02 average and a
            // 0.03 frame give 0.021, shown as 47 fps.
            m_DeltaTime += (Time.deltaTime - m_DeltaTime) * k_SmoothingCoef;
            float fps = 1 / m_DeltaTime;
            m_Text.text = Mathf.FloorToInt(fps) + " fps";
            // If F is pressed, toggle UI.
            if (Input.GetKeyDown(KeyCode.F))
            {
                m_Text.enabled = !m_Text.enabled;
            }
        }
    }
}
