using UnityEngine;
using System.Collections.Generic;

public class Brain : MonoBehaviour
{
	public List<Goal> Goals = new List<Goal>();
	public bool active;
}
