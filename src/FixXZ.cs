/*
 * Each frame, moves this object in its parent's XZ plane so that the local coordinate with the
 * larger magnitude becomes 4 or -4, keeping its sign and the other coordinate, and sets local Y to
 * 0.
 */
using UnityEngine;

public class FixXZ : MonoBehaviour
{
    public GameObject refPanel;

    // Start is called before the first frame update
    private void Start()
    {
    }

    private void OnEnable()
    {
    }

    // Update is called once per frame
    private void Update()
    {
        // Example (-1, 2, -3): both values are negative and -1 > -3, so z has the larger magnitude
        // and becomes -4, giving (-1, 0, -4).
        if (gameObject.transform.localPosition.x < 0 && gameObject.transform.localPosition.z < 0)
        {
            if (gameObject.transform.localPosition.x > gameObject.transform.localPosition.z)
                gameObject.transform.localPosition =
                    new Vector3(gameObject.transform.localPosition.x, 0, -4);
            else
                gameObject.transform.localPosition =
                    new Vector3(-4, 0, gameObject.transform.localPosition.z);
        }
        else if (gameObject.transform.localPosition.x < 0 && gameObject.transform.localPosition.z > 0)
        {
            // Here x is negative, so -x is its magnitude; e.g. (-5, 0, 2) gives 5 > 2, and x
            // becomes -4.
            if (gameObject.transform.localPosition.x * -1 > gameObject.transform.localPosition.z)
                gameObject.transform.localPosition =
                    new Vector3(-4, 0, gameObject.transform.localPosition.z);
            else
                gameObject.transform.localPosition =
                    new Vector3(gameObject.transform.localPosition.x, 0, 4);
        }
        else if (gameObject.transform.localPosition.x > 0 && gameObject.transform.localPosition.z < 0)
        {
            if (gameObject.transform.localPosition.z * -1 > gameObject.transform.localPosition.x)
                gameObject.transform.localPosition =
                    new Vector3(gameObject.transform.localPosition.x, 0, -4);
            else
                gameObject.transform.localPosition =
                    new Vector3(4, 0, gameObject.transform.localPosition.z);
        }
        else if (gameObject.transform.localPosition.x > 0 && gameObject.transform.localPosition.z > 0)
        {
            if (gameObject.transform.localPosition.x > gameObject.transform.localPosition.z)
                gameObject.transform.localPosition =
                    new Vector3(4, 0, gameObject.transform.localPosition.z);
            else
                gameObject.transform.localPosition =
                    new Vector3(gameObject.transform.localPosition.x, 0, 4);
        }

        // A position with x or z exactly 0 matches no branch above, so only this line applies and
        // zeroes Y.
        gameObject.transform.localPosition =
            new Vector3(gameObject.transform.localPosition.x, 0, gameObject.transform.localPosition.z);
    }
}
