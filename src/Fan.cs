/*
 * Breakable fan piece. The first ItsMe call spawns a Wings copy that is removed after 5 seconds,
 * hides this piece and, when Imain is 1, marks DM's main fan as lost; later calls do nothing.
 */
using UnityEngine;

public class Fan : MonoBehaviour
{
    public DriveMe DM;
    public int Imain;
    public int Check;
    public GameObject Wings;
    public void ItsMe()
    {
        if (Check == 0)
        {
            Check = 1;
            if (Imain == 1)
            {
                DM.IsMainFan = true;
            }
            GameObject remains = Instantiate(Wings, transform.position, transform.rotation) as GameObject;
            Destroy(remains, 5f);
            gameObject.SetActive(false);
        }
    }
}
