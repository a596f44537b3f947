/*
 * Keeps a strip of ground pieces ahead of the object this script is on. Each FixedUpdate it
 * measures each piece's span from the x scale of its "floor" child and destroys pieces that end
 * more than one screen width behind. It then appends a random prefab after the farthest end,
 * unless some piece already starts more than one screen width ahead. Screen width in world units
 * comes from the main orthographic camera at Start.
 */
using UnityEngine;
using System.Collections.Generic;

public class GeneratorScript : MonoBehaviour {

    public GameObject[] Ground;
    public List<GameObject> currGround;
    float screenWidthInPoints;
	void Start () {
        // An orthographic size of 5 and a 16:9 aspect give a height of 10 and a width of about
        // 17.8.
        float height = 2.0f * Camera.main.orthographicSize;
        screenWidthInPoints = height * Camera.main.aspect;
        Application.runInBackground = false;
	}
    void FixedUpdate()
    {
        GenerateGroundIfRequred();

    }
    void AddGround(float farhtestGroundEndX)
    {
        int randomGroundIndex = Random.Range(0, Ground.Length);
        GameObject ground = Instantiate(Ground[randomGroundIndex]);

        float groundWidth = ground.transform.FindChild("floor").localScale.x;
        // The new piece's left edge meets the farthest end; an end of 20 with a floor width of 8
        // gives a center of 24.
        float groundCenterX = farhtestGroundEndX + groundWidth * 0.5f;

        ground.transform.position = new Vector3(groundCenterX, -4.3f, 0);

        currGround.Add(ground);
    }

    void GenerateGroundIfRequred()
    {
        List<GameObject> groundRemoveTemp = new List<GameObject>();
        bool addGround = true;

        float playerX = transform.position.x;
        float removeCalcRef = playerX - screenWidthInPoints;
        float generateCalcRef = playerX + screenWidthInPoints;
        // Starting at 0 means that with no pieces the first one begins at x 0.
        float farhtestGroundEndX = 0;

        foreach(var groundItem in currGround)
        {
            float groundWidth = groundItem.transform.FindChild("floor").localScale.x;
            float groundStartX = groundItem.transform.position.x - groundWidth * 0.5f;
            float groundEndX = groundStartX + groundWidth;

            if(groundStartX > generateCalcRef)
            {
                addGround = false;
            }
            if(groundEndX < removeCalcRef)
            {
                groundRemoveTemp.Add(groundItem);
            }

            farhtestGroundEndX = Mathf.Max(farhtestGroundEndX, groundEndX);
            

        }
        // Removal uses a separate list because currGround can't change while the loop above
        // enumerates it.
        foreach (var groundItem in groundRemoveTemp) 
        {
            currGround.Remove(groundItem); //remove the old ground
            Destroy(groundItem); //destroy to save memory          
        }

        if (addGround)
        {
            AddGround(farhtestGroundEndX);
        }
    }

}
