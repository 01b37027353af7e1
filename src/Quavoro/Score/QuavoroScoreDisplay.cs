using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
namespace Quavoro.Score{
/// <summary>
/// Shows a rounded score and optional hint on a panel that fades in, holds, then fades out and
/// hides itself.
/// </summary>
public class QuavoroScoreDisplay : MonoBehaviour
{
    public RectTransform scorePanel;
    public Text scoreText;
    public Text hintText;
    float timeToShow = 3.5f;
    IEnumerator displayScoreE;
    static QuavoroScoreDisplay _msd;
    // Call with score to display
    public void DisplayScore(float score, string hint, Color colour)
    {
        if (!QuavoroScore.Instance)
        {
            // Return if QuavoroScore does not exist
            return;
        }
        QuavoroScore ms = QuavoroScore.Instance;
        // Return if no score has been gained
        if (score == -1 || !scoreText)
        {
            return;
        }
        // Rounded to a whole number for display, so 87.6 shows as 88.
        score = Mathf.Round(score);
        if (scoreText)
        {
            scoreText.text = score.ToString();
            scoreText.color = colour;
        }
        // Set the hint text if hint string and hint text box exists
        if (hintText && hint != null && hint.Length > 1)
        {
            hintText.text = hint;
        }else if (hintText){ hintText.text = "";}
        // Stop and restart coroutine to allow fading to be reset
        if (displayScoreE != null)
            StopCoroutine(displayScoreE);
        // A fresh enumerator is needed each time; a finished or stopped one cannot be restarted.
        displayScoreE = displayScore();
        StartCoroutine(displayScoreE);
    }

    // Coroutine to show score
    IEnumerator displayScore()
    {
        // Needs a CanvasGroup on scorePanel; without one the alpha calls throw.
        scorePanel.gameObject.SetActive(true);
        CanvasGroup cg = scorePanel.GetComponent<CanvasGroup>();
        cg.alpha = 0;
        Vector2 tempsize = scorePanel.sizeDelta;
        // The panel is taller when a hint is present so the hint line fits.
        tempsize.y = hintText && hintText.text.Length > 1 ? 170f : 120f;
        scorePanel.sizeDelta = tempsize;
        float timer = 0;
        float fadetime = 0.5f;

        // Fade In
        while(timer < fadetime)
        {
            cg.alpha = Mathf.Lerp(0, 1, timer/fadetime);
            timer += Time.deltaTime;
            yield return null;
        }
        cg.alpha = 1;

        // Wait for time
        timer = 0;
        // Total time on screen is 0.5 + 3.5 + 0.5 = 4.5 seconds, give or take a frame.
        while(timer < timeToShow)
        {
            timer += Time.deltaTime;
            yield return null;
        }

        // Fade Out
        timer = 0;
        while(timer < fadetime)
        {
            cg.alpha = Mathf.Lerp(1, 0, timer/fadetime);
            timer += Time.deltaTime;
            yield return null;
        }
        cg.alpha = 0;
        scorePanel.gameObject.SetActive(false);
    }

    // Get instance of QuavoroScoreDisplay
    public static QuavoroScoreDisplay Instance{
            get{
                // Caches the first instance found in the scene; returns null if none exists.
                if (!_msd)
                    _msd = FindObjectOfType<QuavoroScoreDisplay>();
                return _msd;
            }
        }
}
}
