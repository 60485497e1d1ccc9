using UnityEngine;
using UnityEngine.Networking;


/// <summary>
/// Agent subclass whose network overrides only delegate to Agent, so WifeVar is neither written nor
/// read by them.
/// </summary>
public class Wife : Agent
{

	public int WifeVar;

	// Use this for initialization
	void Start()
    {
	
	}

	// Update is called once per frame
	void Update()
    {
	}

	void UNetVersion()
    {
		
	}


	public override bool OnSerialize(NetworkWriter writer, bool forceAll)
    {
		bool wasSerialized = false;

		// The result passed back is the base class's flag for whether anything was written.
		wasSerialized = base.OnSerialize (writer, forceAll);

		return wasSerialized;

	}

	public override void OnDeserialize(NetworkReader reader, bool initialState)
    {
		base.OnDeserialize (reader, initialState);
	}
}
