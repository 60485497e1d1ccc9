using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MenuButtonHelper : MonoBehaviour, IComparable<MenuButtonHelper>
{
	public int CompareTo(MenuButtonHelper other) { return 0; }
}
