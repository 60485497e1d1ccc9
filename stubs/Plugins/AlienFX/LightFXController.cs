// Stand-in for AlienFXManagedWrapper (the Alien FX lighting device library): no lighting device is present here,
// so initialising reports no devices and every other call reports that the library is not initialised.
using System.Text;

namespace AlienFXManagedWrapper
{
	public enum LFX_Result
	{
		LFX_Success,
		LFX_Error_NoInit,
		LFX_Error_NoDevs
	}

	public enum LFX_Position : uint
	{
		LFX_ALL = 0x07FFFFFF
	}

	public enum LFX_DeviceType
	{
		LFX_DevType_Unknown = 0x00
	}

	public struct LFX_ColorStruct
	{
		public byte red;
		public byte green;
		public byte blue;
		public byte brightness;
	}

	public interface ILightFXController
	{
		LFX_Result LFX_Initialize();
		LFX_Result LFX_Reset();
		LFX_Result LFX_Light(LFX_Position position, uint color);
		LFX_Result LFX_Update();
		LFX_Result LFX_GetNumDevices(out uint numDevices);
		LFX_Result LFX_GetDeviceDescription(uint devIndex, StringBuilder devDesc, uint devDescSize, ref LFX_DeviceType devType);
		LFX_Result LFX_GetNumLights(uint devIndex, ref uint numLights);
		LFX_Result LFX_Release();
	}

	public class LightFXController : ILightFXController
	{
		/// <summary>
		/// Gives no devices whatever hardware is attached, unlike the real library, which reports
		/// success once it finds a lighting device.
		/// </summary>
		public LFX_Result LFX_Initialize()
		{
			return LFX_Result.LFX_Error_NoDevs;
		}

		public LFX_Result LFX_Reset()
		{
			return LFX_Result.LFX_Error_NoInit;
		}

		public LFX_Result LFX_Light(LFX_Position position, uint color)
		{
			return LFX_Result.LFX_Error_NoInit;
		}

		public LFX_Result LFX_Update()
		{
			return LFX_Result.LFX_Error_NoInit;
		}

		public LFX_Result LFX_GetNumDevices(out uint numDevices)
		{
			numDevices = 0;
			return LFX_Result.LFX_Error_NoInit;
		}

		public LFX_Result LFX_GetDeviceDescription(uint devIndex, StringBuilder devDesc, uint devDescSize, ref LFX_DeviceType devType)
		{
			return LFX_Result.LFX_Error_NoInit;
		}

		public LFX_Result LFX_GetNumLights(uint devIndex, ref uint numLights)
		{
			numLights = 0;
			return LFX_Result.LFX_Error_NoInit;
		}

		public LFX_Result LFX_Release()
		{
			return LFX_Result.LFX_Error_NoInit;
		}
	}
}
