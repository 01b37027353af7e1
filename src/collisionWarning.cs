/*
 * Flashes a red overlay when collided is called: the image appears, fades from redColour to
 * offColour over fadeTime seconds, then hides. The sound plays only when the collision manager's
 * moveOnCollision is set.
 */
using UnityEngine;
using UnityEngine.UI;

public class collisionWarning : MonoBehaviour
{
    public AudioSource collisionSound;
    public Image red;
    bool redOn;
    float time;
    public float fadeTime = 0.2f;
    public Color redColour;
    public Color offColour;
    public noPhysicsCollisionManager manager;
    bool playSound;
    float playDelay;

    public void collided()
    {
        redOn = true;
        // Resetting the timer restarts the fade, so a new collision during a fade shows full red
        // again.
        time = 0;
        if (manager.moveOnCollision)
        {
            collisionSound.Play();
        }
        playSound = true;
    }

    void Update()
    {
        if (redOn)
        {
            red.gameObject.SetActive(true);
            if (time < fadeTime)
            {
                red.color = Color.Lerp(redColour, offColour, time / fadeTime);
                time += Time.deltaTime;
            }
            else
            {
                redOn = false;
                red.color = offColour;
            }
        }
        else
        {
            red.gameObject.SetActive(false);
        }
    }
}
