// Replacement for the Curved World asset's controller: it only holds the bend values GamePlay sets (no shader to feed here).
using UnityEngine;

namespace VacuumShaders.CurvedWorld
{
	public class CurvedWorld_Controller : MonoBehaviour
	{
		public float _V_CW_Bend_X;
		public float _V_CW_Bend_Y;
		public float _V_CW_Bias_Y;
	}
}
