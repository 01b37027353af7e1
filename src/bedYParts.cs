using UnityEngine;

public class bedYParts : MonoBehaviour
{
    public machinePart yMain;
    public float min;
    public float max;
    private Vector3 startPos;

    // Start is called before the first frame update
    void Start()
    {
        startPos = transform.localPosition;
    }

    // Update is called once per frame
    void Update()
    {
        // Reads limits every frame, so changes made at runtime are followed here.
        float newPos = valueOperators.setRange(yMain.transform.localPosition.y, min, max, yMain.posMin.y, yMain.posMax.y);
        transform.localPosition = new Vector3(startPos.x, newPos, startPos.z);
    }
}
