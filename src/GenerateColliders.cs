using System.Collections.Generic;
using UnityEngine;

// generates 2D non-moving colliders to the Left, Right and Top edges of the screen
// and ensures they are the correct width to always maintain their position at the
// extremeties of the screen as the camera projection changes it's viewing angle
public class GenerateColliders : MonoBehaviour {

    // defines the axis position all colliders will be generated on
    public float z_axis;

    // distance of each side of the screen from the x,y origin  (origin is control from this transforms position in the inspector still)
    Vector2 screenSize;

    // how wide the side colliders will be
    public float widthOfCollider = 2f;

    /// <summary>
    /// Runs once, so the colliders are sized from the camera as it is at start and are not resized
    /// afterwards.
    /// </summary>
    void Start()
    {
        // create a dictionary of all colliders to create
        Dictionary<string, Transform> boundaries = new Dictionary<string, Transform>
        {
              { "Top", new GameObject().transform },
              { "Right", new GameObject().transform },
              { "Left", new GameObject().transform }
        };

        // get a dereferenced reference to the main cameras position as this units origin
        var cameraPos = Camera.main.transform.position;

        // set the x and y size of the cams visible area
        screenSize.x = Vector2.Distance(Camera.main.ScreenToWorldPoint(new Vector2(0f, 0f)),
                                   Camera.main.ScreenToWorldPoint(new Vector2(Screen.width, 0f))) * 0.5f;

        // screenSize holds half extents. For example, a visible area 20 units wide gives
        // screenSize.x = 10.
        screenSize.y = Vector2.Distance(Camera.main.ScreenToWorldPoint(new Vector2(0f, 0f)),
                                   Camera.main.ScreenToWorldPoint(new Vector2(0f, Screen.height))) * 0.5f;

        // loop through the dictionary and add a component and a parent to each new colliderBox
        foreach (var boundary in boundaries)
        {
            // add a box collider to the instantiated object in the dictionary loop
            boundary.Value.gameObject.AddComponent<BoxCollider2D>();
            // rename the instantiated object based on its key
            boundary.Value.name = boundary.Key + "Collider";
            // up main instaitiate position as the parent
            boundary.Value.parent = this.transform;
            // if the key is Left or right
            if (boundary.Key == "Left" || boundary.Key == "Right")
            {
                // set widthOfCollider to x so it's never more than it's value no matter
                // what the screen resoltion
                boundary.Value.localScale = new Vector3(widthOfCollider, screenSize.y * 2f, widthOfCollider);

                // The side walls go on layer 8 and the top goes on layer 15, so physics layer
                // rules can treat them differently.
                boundary.Value.gameObject.tag = "Solid";
                boundary.Value.gameObject.layer = 8;
            }
            else
            {
               

                // set the placement of Top to be at x and y respectively, keeping it a fixed distance from
                // from the size of the main cameras visible area
                boundary.Value.localScale = new Vector3(screenSize.x * 2f, widthOfCollider, widthOfCollider);

                boundary.Value.gameObject.tag = "Solid";
                boundary.Value.gameObject.layer = 15;

            }
        }

        // Each wall is pushed outward by half its own thickness so its inner face sits on the
        // screen edge. With screenSize.x 10 and width 2, the right wall centres at cameraPos.x +
        // 11.
        boundaries["Right"].position = new Vector3(cameraPos.x + screenSize.x + boundaries["Right"].localScale.x * 0.5f, cameraPos.y, z_axis);
        boundaries["Left"].position = new Vector3(cameraPos.x - screenSize.x - boundaries["Left"].localScale.x * 0.5f, cameraPos.y, z_axis);
        // The top wall uses its y scale as thickness, since its x scale spans the full screen
        // width.
        boundaries["Top"].position = new Vector3(cameraPos.x, cameraPos.y + screenSize.y + boundaries["Top"].localScale.y * 0.5f, z_axis);
    }
}
