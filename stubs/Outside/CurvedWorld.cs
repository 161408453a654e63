// Stands in for Curved World (VacuumShaders.CurvedWorld.CurvedWorld_Controller), a renderer part that bends
// the world in its shaders; here it only holds the bend fields the game sets and reads.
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
