using GoogleFu;
using Xunit;

public class TableTests
{
	[Fact]
	public void MoveAnimationNamesRowsAreReadFromTheirTable()
	{
		MoveAnimationNamesRow fireball = MoveAnimationNames.Instance.Rows.Find(r => r._id == 2);

		Assert.Equal("Fireball", fireball._moveanimations);
		Assert.Equal("Projectile", fireball._movementtype);
		Assert.Equal(0.8f, fireball._moveonseconds);
		Assert.Equal(180f, fireball._yrotationforrightmove);
		Assert.Equal("Battles/Attacks/Fireball", fireball.GetStringData("prefabname"));
	}
}
