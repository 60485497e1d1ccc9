// Stand-in for Rewired's controllers: joysticks, keyboard and mouse as plain devices.
namespace Rewired
{
	public enum ControllerType
	{
		Keyboard = 0,
		Mouse = 1,
		Joystick = 2,
		Custom = 20
	}

	public abstract class Controller
	{
		public readonly int id;
		public readonly string name;
		public readonly ControllerType type;

		protected Controller(int id, string name, ControllerType type)
		{
			this.id = id;
			this.name = name;
			this.type = type;
		}
	}

	public class Joystick : Controller
	{
		float leftMotor;
		float rightMotor;

		internal Joystick(int id, string name, bool supportsVibration) : base(id, name, ControllerType.Joystick)
		{
			this.supportsVibration = supportsVibration;
		}

		public readonly bool supportsVibration;

		/// <summary>
		/// This stub only clamps the levels to 0 to 1 and keeps them in fields that nothing reads,
		/// so no device vibrates. Rewired's Joystick.SetVibration drives the controller's motors.
		/// </summary>
		public void SetVibration(float leftMotorLevel, float rightMotorLevel)
		{
			leftMotor = leftMotorLevel < 0f ? 0f : (leftMotorLevel > 1f ? 1f : leftMotorLevel);
			rightMotor = rightMotorLevel < 0f ? 0f : (rightMotorLevel > 1f ? 1f : rightMotorLevel);
		}

		public void StopVibration()
		{
			leftMotor = 0f;
			rightMotor = 0f;
		}
	}

	public class Keyboard : Controller
	{
		internal Keyboard() : base(0, "Keyboard", ControllerType.Keyboard)
		{
		}
	}

	public class Mouse : Controller
	{
		internal Mouse() : base(0, "Mouse", ControllerType.Mouse)
		{
		}
	}
}
