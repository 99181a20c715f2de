/*
 * Checks GnatMisc's arithmetic, geometry and random helpers against worked values. The random
 * helpers are judged by properties of what they return, except where a seeded System.Random fixes
 * the sequence.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class GnatMiscTests
{
	[Fact]
	public void ModOfNegativesIsPositive()
	{
		// Unlike C#'s % operator, which gives -1 and -2.5 here, the result lands in [0, 5): -1 + 5
		// = 4 and -7.5 + 10 = 2.5.
		Assert.Equal(4, GnatMisc.mod(-1, 5));
		Assert.Equal(2.5f, GnatMisc.mod(-7.5f, 5f));
	}

	[Fact]
	public void GeometryHelpers()
	{
		Assert.Equal(new Vector3(1f, 0f, 3f), new Vector3(1f, 2f, 3f).ProjectOntoPlane(Vector3.up));
		// The point (5, 3, 0) sits 3 above the x-axis, which runs through the first two arguments.
		Assert.Equal(3f, GnatMisc.DistanceFromLine(Vector3.zero, new Vector3(2f, 0f, 0f), new Vector3(5f, 3f, 0f)));
		// The sign tells on which side of forward the second vector lies about up: right gives 1,
		// left -1, parallel 0.
		Assert.Equal(1f, GnatMisc.AngleDir(Vector3.forward, Vector3.right, Vector3.up));
		Assert.Equal(-1f, GnatMisc.AngleDir(Vector3.forward, -Vector3.right, Vector3.up));
		Assert.Equal(0f, GnatMisc.AngleDir(Vector3.forward, Vector3.forward, Vector3.up));
	}

	[Fact]
	public void RandomPermutationMovesEveryItem()
	{
		int[] shuffled = GnatMisc.RandomPermutation(Enumerable.Range(0, 10)).ToArray();
		// Sorting back to 0..9 shows nothing was lost or duplicated, and the next assert demands
		// that no item keeps its index.
		Assert.Equal(Enumerable.Range(0, 10), shuffled.OrderBy(i => i));
		Assert.All(Enumerable.Range(0, 10), i => Assert.NotEqual(i, shuffled[i]));
	}

	[Fact]
	public void NextExcludingNeverDrawsTheExcluded()
	{
		for(int i = 0; i < 200; i++)
		{
			Assert.NotEqual(3, GnatMisc.random.NextExcluding(5, 3));
			Assert.DoesNotContain(GnatMisc.random.NextExcluding(5, new[] { 1, 3 }), new[] { 1, 3 });
		}
		System.Random seeded = new System.Random(7);
		// With 0 and 1 excluded and seed 7, sixty draws reach each of 2, 3 and 4 and nothing else.
		Assert.Equal(new[] { 2, 3, 4 }, Enumerable.Range(0, 60).Select(i => seeded.NextExcluding(5, new[] { 0, 1 })).Distinct().OrderBy(i => i));
	}
}
