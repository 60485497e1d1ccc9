using System.Linq;
using UnityEngine;
using Xunit;

// Laser emitters: the pair an emitter makes with the wall it faces, and the beam between them.
public class LaserTests : GameTest
{
	// An emitter set down in the tutorial as it loads, facing a wall more than six steps away, gets no type (the
	// tutorial offers no alarm, and an explosive only for short beams) but still finds its partner and turns its
	// beam on.
	[Fact]
	public void LongBeamInTheTutorialTurnsOn()
	{
		Boot();
		Click("MainGUI/MainMenu/FirstGraphicsSelect/DoneButtonGraphics");
		Do("click:MainGUI/MainMenu/YesNoScreen/YesButton", 0);
		RunUntil(() => gc != null && gc.objectRealList.Any(o => o.objectName == "LaserEmitter"), 900);
		Assert.False(gc.loadLevel.startedSetupMore);
		LaserEmitter emitter = (LaserEmitter)gc.spawnerMain.spawnObjectReal(new Vector3(43.4f, 70.4f, 0f), null, "LaserEmitter");
		emitter.Networkdirection = "S";
		RunUntil(() => gc.loadCompleteReally, 900);
		EngineLoop.RunFrames(30);

		Assert.True(Vector2.Distance(emitter.tr.position, emitter.otherLaserEmitter.tr.position) > 6 * 0.64f);
		Assert.True(emitter.emittingLaser);
		Assert.NotNull(emitter.laser);
		Assert.Equal(0, Errors.Exceptions);
	}
}
