/*
 * Draws a full-screen texture whose alpha moves fadeSpeed per second toward 0 or 1 according to
 * fadeDir, which starts at -1 with alpha at 1 and is set back to -1 after each level load.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Fade : MonoBehaviour {

    [SerializeField]
    private Texture2D fadeOutTexture;    // sahnede fade olacak texture sabit olarak atanmalýdýr.
    [SerializeField]
    private float fadeSpeed = 0.8f;

    private int drawDepth = 1000;
    private float alpha = 1.0f;
    private int fadeDir = -1;


        void OnGUI()
    {
        // Only Repaint advances alpha; at 0.8, going from 1 to 0 takes 1.25 s.
        if (Event.current.type == EventType.Repaint) alpha += fadeDir * fadeSpeed * Time.deltaTime;
        alpha = Mathf.Clamp01(alpha);

            GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, alpha);
            GUI.depth = drawDepth;
            GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), fadeOutTexture);
    }

    public float BeginFade(int direction)
    {
        fadeDir = direction;
        return (fadeSpeed);
    }

    void OnLevelWasLoaded(int level)
    {
        BeginFade(-1);
    }
}
