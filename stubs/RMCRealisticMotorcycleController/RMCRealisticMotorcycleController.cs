// Stand-in for the motorcycle controller store asset that the bike carries, not the real thing:
// DriveMe only sets FlyingStart.
using UnityEngine;

public class RMCRealisticMotorcycleController : MonoBehaviour
{
	public bool FlyingStart;
}
