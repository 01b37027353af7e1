using UnityEngine;

public class playAnimation : MonoBehaviour
{
    public string animationName = "Take 001";
    // Start is called before the first frame update
    void Start()
    {
        // Plays the default clip of the Animation component on this object.
        GetComponent<Animation>().Play();
    }
}
