using UnityEngine;

/// <summary>
/// A door that slides up by HeightOpen at SpeedOpen units a second once opened.
/// </summary>
public class DoorVert : MonoBehaviour
{
    public float HeightOpen = 3;
    public float SpeedOpen = 1;

    private bool Opening;
    private float CurrentHeight;

    void Update()
    {
        if (Opening)
        {
            // The last step is cut short so the door stops exactly at HeightOpen.
            float step = Mathf.Min(SpeedOpen * Time.deltaTime, HeightOpen - CurrentHeight);
            transform.position = transform.position + Vector3.up * step;
            CurrentHeight += step;

            if (CurrentHeight >= HeightOpen)
            {
                Opening = false;
            }
        }
    }

    public void OpenDoor()
    {
        Opening = true;
    }
}
