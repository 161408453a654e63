/*
 * An empty Unity component: it declares no fields or methods.
 */
using UnityEngine;

public class PlayerMovement : MonoBehaviour 
{
	
}
