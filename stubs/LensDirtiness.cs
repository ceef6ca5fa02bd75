// Stand-in for the asset-store LensDirtiness image effect: draws nothing; only enabled matters.
using UnityEngine;

public class LensDirtiness : MonoBehaviour
{
}
