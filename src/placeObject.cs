/*
 * Lets the user place objectToPlace by raycasting from the mouse onto one physics layer,
 * optionally snapping to the nearest point on a polyline and turning to face along it. place()
 * toggles placement. While placing, Update moves the object every frame, raises the static placing
 * flag and draws the line. A left-button release that is not over UI ends placement unless
 * noPhysicsCollisionManager reports a collision. moveOnCollision is switched off for the whole
 * placement and switched back on whenever placement ends or the component is disabled.
 */
using Vectrosity;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using UnityEngine.EventSystems;

public class placeObject : MonoBehaviour
{

    public Transform objectToPlace;

    /// <summary>
    /// Public state read by other scripts, such as resetMonitorRotation, to know whether placement
    /// is under way.
    /// </summary>
    public bool placingObject;

    /// <summary>
    /// Layer index, not a mask: 16 becomes the mask 1 &lt;&lt; 16 = 65536.
    /// </summary>
    public int layer = 16;

    public bool useLineSnap;

    public bool rotateToLine;

    public bool useLeft;

    public bool flip;

    public Color linesColour = Color.white;
    public float lineThickness = 2;

    public Vector3[] linePoints;

    List<Vector3> linePointsList;

    VectorLine placementLine;

    /// <summary>
    /// Static, so it is shared by every placeObject instance and read by hideWhilePlacing.
    /// </summary>
    public static bool placing;

    // Start is called before the first frame update
    void Start()
    {

        // The list is only used to build the VectorLine. Update copies linePoints into points3
        // every frame, so later changes to linePoints are still drawn, but the point count must
        // stay the same.
        linePointsList = linePoints.ToList();

        if (useLineSnap)
        {
            // placementLine exists only when useLineSnap is set, and each later use of it is
            // behind the same check.
            placementLine = new VectorLine("placeLine", linePointsList, null, lineThickness, LineType.Continuous, Joins.Fill);
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (placingObject)
        {
            setPosition();
            clickBlockerOn();

            if (useLineSnap)
            {
                placementLine.active = true;

                for (int i = 0; i < linePoints.Length; i++)
                {
                    placementLine.points3[i] = linePoints[i];
                }

                // The camera is set before every Draw so the line is drawn for the current main
                // camera.
                VectorLine.SetCamera3D(Camera.main);
                placementLine.Draw();
            }

            if (Input.GetMouseButtonUp(0))
            {
                // Releases over UI, such as the button that calls place, do not end placement.
                if (!EventSystem.current.IsPointerOverGameObject())
                {
                    // While a collision is flagged the object stays in placing mode, and the next
                    // Update raises the placing flag again.
                    if (!noPhysicsCollisionManager.Instance().collisionHappening)
                    {
                        placingObject = false;
                        noPhysicsCollisionManager.Instance().moveOnCollision = true;
                    } 
                    clickBlockerOff();
                }

            }
        } else
        {
            if (useLineSnap)
            {
                placementLine.active = false;
            }
        }


    }

    /// <summary>
    /// Toggles placement. Ending it here restores moveOnCollision and clears the placing flag
    /// without any collision check.
    /// </summary>
    public void place()
    {
        if (!placingObject)
        {
            placingObject = true;
            noPhysicsCollisionManager.Instance().moveOnCollision = false;
        } else
        {
            placingObject = false;
            noPhysicsCollisionManager.Instance().moveOnCollision = true;
            clickBlockerOff();
        }

    }

    private void OnDisable()
    {
        placingObject = false;
        // The manager may already be gone when this object is disabled during scene teardown,
        // hence the check.
        if (noPhysicsCollisionManager.Instance())
        {
            noPhysicsCollisionManager.Instance().moveOnCollision = true;
        }
        if (useLineSnap)
        {
            placementLine.active = false;
        }
        clickBlockerOff();
    }

    void setPosition()
    {
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        RaycastHit hit;
        int layerMask = 1 << layer;
        // Rays are limited to 20 units; a miss leaves the object where it is for that frame.
        if (Physics.Raycast(ray, out hit, 20, layerMask))
        {
            if (useLineSnap)
            {
                // Large starting distance so the first segment always wins. With n points there
                // are n − 1 segments, and the object is moved each time a closer one is found, so
                // it ends on the nearest segment.
                float lastDist = 100000000;

                for (int i = 0; i < linePoints.Length - 1; i++)
                {
                    Vector3 point = vectorOperators.ClosestPointOnLine(linePoints[i], linePoints[i + 1], hit.point);
                    float dist = Vector3.Distance(point, hit.point);

                    if (dist < lastDist)
                    {
                        lastDist = dist;

                        objectToPlace.localPosition = point;

                        if (rotateToLine)
                        {
                            // flip reverses the segment direction. useLeft aligns the object's
                            // right axis against the segment, so its left side faces along it;
                            // otherwise its forward axis faces along it.
                            float directionMultiplier = 1;
                            if (flip)
                            {
                                directionMultiplier = -1;
                            }

                            if (useLeft)
                            {
                                objectToPlace.right = -(linePoints[i + 1] - linePoints[i]).normalized * directionMultiplier;
                            } else
                            {
                                objectToPlace.forward = (linePoints[i + 1] - linePoints[i]).normalized * directionMultiplier;
                            }
                        }
                    }

                
                }

            } else
            {
                objectToPlace.localPosition = hit.point;
            }
        }
    }

    void clickBlockerOn()
    {
        placing = true;
    }

    void clickBlockerOff()
    {
        placing = false;
    }

}
