using System.Collections.Generic;
using UnityEngine;

public class CreateTownScript : MonoBehaviour {

    public List<GameObject> prefabs;

    public int buildingCount = 100;

    public float forces = 100;

    public Vector3 buildingMinSize = new Vector3(2, 4, 2);
    public Vector3 buildingMaxSize = new Vector3(6, 9, 6);
    
    /// <summary>
    /// The joint snaps once force or torque exceeds forces, which is how blocks come loose on
    /// impact.
    /// </summary>
    private void connectGameObjects(GameObject GO1, GameObject GO2)
    {
        FixedJoint joint = GO1.AddComponent<FixedJoint>();
        joint.breakForce = forces;
        joint.breakTorque = forces;
        joint.connectedBody = GO2.GetComponent<Rigidbody>();
    }

    void Start () {

        // The grid is 100 by 30 by 100 cells.
        int w = 100, h = 30, l = 100;
        

        Array3D<GameObject> arr = new Array3D<GameObject>(w, h, l);

        for (int i = 0; i < buildingCount; i++)
        {
            int bw = Mathf.RoundToInt(Random.Range(buildingMinSize.x, buildingMaxSize.x));
            int bh = Mathf.RoundToInt(Random.Range(buildingMinSize.y, buildingMaxSize.y));
            int bl = Mathf.RoundToInt(Random.Range(buildingMinSize.z, buildingMaxSize.z));

            // The integer Range excludes its upper bound, so footprints start at 0..69. Adding at
            // most 6 cells stays inside the 100-cell grid, and heights of at most 9 stay under 30.
            int bx = Random.Range(0, 70);
            int bz = Random.Range(0, 70);

            int bpIndex = Random.Range(0, prefabs.Count);

            for (int x = 0; x < bw; x++)
            {
                for(int y = 0; y < bh; y++)
                {
                    for(int k = 0; k < bl; k++)
                    {
                        // Buildings may overlap, and an occupied cell keeps its first block.
                        if (arr.get(x + bx, y, k + bz) == null)
                        {
                            GameObject block = GameObject.Instantiate(prefabs[bpIndex], this.transform, false);

                            // Cells are 1.2 units apart. The -40 shift centres the town near the
                            // origin (cell 40 lands at 0), and every block is raised by 1.
                            block.transform.position = new Vector3(x + bx - 40, y, k + bz - 40) * 1.2f + new Vector3(0, 1, 0);

                            arr.set(block, x + bx, y, k + bz);
                        }
                    }
                }
            }
        }

        int constrCount = 0;
        // Each block joins only its lower-index neighbours, so every adjacent pair gets exactly
        // one joint.
        for(int x = 0; x < w; x++)
        {
            for (int y = 0; y < h; y++)
            {
                for(int z = 0; z < l; z++)
                {
                    GameObject block = arr.get(x, y, z);
                    if (block != null)
                    {
                        if (x > 0)
                        {
                            GameObject neighbour = arr.get(x - 1, y, z);
                            if (neighbour != null)
                            {
                                connectGameObjects(block, neighbour);
                                constrCount++;
                            }
                        }
                        if (y > 0)
                        {
                            GameObject neighbour = arr.get(x, y - 1, z);
                            if (neighbour != null)
                            {
                                connectGameObjects(block, neighbour);
                                constrCount++;
                            }
                        }
                        if (z > 0)
                        {
                            GameObject neighbour = arr.get(x, y, z - 1);
                            if (neighbour != null)
                            {
                                connectGameObjects(block, neighbour);
                                constrCount++;
                            }
                        }
                    }
                }
            }
        }

        // Logs the total joint count.
        Debug.Log(constrCount);
    }
}
