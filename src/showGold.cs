using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base for objects that switch between the trainee's setup and the saved standard.
/// </summary>
public class showGold : MonoBehaviour
{
    public bool ignore;

    [HideInInspector]
    public technicalStandard gold;
    /// <summary>
    /// Static, so every subclass and coroutine shares one timer; goldOn on any instance restarts
    /// it.
    /// </summary>
    [HideInInspector]
    public static float elapsedTime = 0;
    public static float moveTime = 0.5f;
    static int timedFrame = -1;

    public virtual void Awake()
    {
        gold = GameObject.FindWithTag("standardControl").GetComponent<technicalStandard>();
    }

    public virtual void GoldOnInstant()
    {

    }

    public virtual void goldOn()
    {
        elapsedTime = 0;

        StartCoroutine(goldTimer());
    }

    public virtual void goldOff()
    {

    }

    /// <summary>
    /// Advances the shared timer once a frame, however many timers run; subclasses interpolate
    /// against it until it reaches moveTime.
    /// </summary>
    IEnumerator goldTimer()
    {
        while(elapsedTime < moveTime)
        {
            if (timedFrame != Time.frameCount)
            {
                timedFrame = Time.frameCount;
                elapsedTime += Time.deltaTime;
            }

            yield return null;
        }
    }
}
