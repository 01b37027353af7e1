using UnityEngine;

public class cameraControllerRun : MonoBehaviour
{
    public CharacterController cc;
    public float fastSpeed = 3f;

    float walkSpeed = 0;

    // Start is called before the first frame update
    void Start()
    {
        // Falls back to a CharacterController on this object when none is assigned in the
        // inspector.
        if(cc == null)
        {
            cc = GetComponent<CharacterController>();
        }
    }

    // Update is called once per frame
    void Update()
    {
        if(cc == null)
        {
            return;
        }

        if (Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift))
        {
        }
        else
        {
        }
    }


}
