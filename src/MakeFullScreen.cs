using UnityEngine;

//  Stretches the object horizontally to match the screen's aspect
public class MakeFullScreen : MonoBehaviour
{
    // *******************************
    private void Awake()
    {
        // work out aspect and how much to scale
        float iDesiredAspect = 1024f / 600f;
        // Width over height, cast to float to avoid integer division.
        float iCurrentAspect = (float)UnityEngine.Screen.width / UnityEngine.Screen.height;
        // Scale is current aspect over 1024/600. A 16:9 screen gives 1.778 / 1.707, about 1.04.
        float iXScale = iCurrentAspect / iDesiredAspect;

        // scale mask to fit
        gameObject.transform.localScale = new Vector3(iXScale, 1.0f, 1.0f);
    }
}
