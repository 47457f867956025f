using System.Linq;
using UnityEngine;
using Xunit;

public class TweenTests : Play
{
	public TweenTests() => Start();

	static Transform Mover => Program.Find("MovePath").transform;

	static bool Shown => Mover.GetComponent<Renderer>().enabled;

	// At 0.3 units/s the mover reaches waypoint 1 (0.6 away) after 2 s, hides there for 3 s, then
	// heads for waypoint 2, and after the last waypoint goes round to the first again.
	[Fact]
	public void MoverHidesAtEachWaypointAndGoesRound()
	{
		Run("wait 1.9");
		Assert.True(Shown);
		Assert.InRange(Mover.position.x, 0.5f, 0.59f);
		Run("wait 0.2");
		Assert.Equal(new Vector3(0.6f, 0, 0), Mover.position);
		Assert.False(Shown);
		Run("wait 2.8");
		Assert.False(Shown);
		Run("wait 0.3");
		Assert.True(Shown);
		Assert.True(Mover.position.y > 0);
		Run("wait 12.6");
		Assert.False(Shown);
		Assert.Equal(new Vector3(0.6f, 0, 0), Mover.position);
		Assert.True(Program.Find("MovePath").activeSelf);
	}

	// The gizmos draw the yellow line between the waypoints and the red curve through them.
	[Fact]
	public void GizmosDrawTheLineAndThePath()
	{
		string[] lines = Run("gizmos").Split('\n');
		string yellow = Color.yellow.ToString(), red = Color.red.ToString();
		Assert.Equal(new[] { "line (0.60, 0.00, 0.00) (0.60, 0.60, 0.00) " + yellow, "line (0.60, 0.60, 0.00) (0.00, 0.60, 0.00) " + yellow }, lines.Where(line => line.EndsWith(yellow)));
		Assert.Contains(lines, line => line.EndsWith(red));
	}

	// The GUI shows its texts and the button; the page opens only in the pass the button is pressed.
	[Fact]
	public void LinkButtonOpensThePageWhenPressed()
	{
		string shown = Run("gui");
		Assert.Contains("label: iTween works with C#, JavaScript and Boo.", shown);
		Assert.Contains("button: [http://itween.pixelplacement.com]", shown);
		Assert.DoesNotContain("OpenURL", shown);
		Assert.Single(Run("gui http://itween.pixelplacement.com").Split('\n'), line => line == "OpenURL http://itween.pixelplacement.com");
	}
}
