/*
 * Holds camera settings and references for an agent's view; Awake only caches the Movement
 * component on the same object.
 */
using UnityEngine;

public class CameraHelper : MonoBehaviour
{
	private void Awake()
	{
		this.movement = base.GetComponent<Movement>();
	}

	private void Start()
	{
	}

	private GameController gc;

	public Agent agent;

	public MainGUI mainGUI;

	public Movement movement;

	public GameObject otherObject;

	public tk2dCamera myCamera;

	public float cameraOffset;

	public float zoomLevel = 0.25f;

	public int cameraMaxDist = 200;
}
