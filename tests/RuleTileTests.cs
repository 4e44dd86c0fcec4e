/*
 * Checks the sibling rule tile's neighbour matching directly, with no scene. A neighbour counts as
 * This when it is a same-group sibling or an override whose instance tile is one, and NotThis is
 * the inverse. Other rule values go to the base RuleTile matching.
 */
using UnityEngine;
using UnityEngine.Tilemaps;
using Xunit;

public class RuleTileTests
{
    /// <summary>
    /// Builds a fresh tile with only its group set; RuleMatch is then called on it directly.
    /// </summary>
    private static ExampleSiblingRuleTile Sibling(ExampleSiblingRuleTile.SiblingGroup group) => new ExampleSiblingRuleTile { siblingGroup = group };

    [Fact]
    public void SameSiblingGroupCountsAsThisTile()
    {
        ExampleSiblingRuleTile tile = Sibling(ExampleSiblingRuleTile.SiblingGroup.Terrain);
        TileBase sameGroup = Sibling(ExampleSiblingRuleTile.SiblingGroup.Terrain);
        Assert.True(tile.RuleMatch(RuleTile.TilingRule.Neighbor.This, sameGroup));
        Assert.False(tile.RuleMatch(RuleTile.TilingRule.Neighbor.NotThis, sameGroup));
    }

    [Fact]
    public void OtherGroupsAndOtherTilesDoNotCount()
    {
        ExampleSiblingRuleTile tile = Sibling(ExampleSiblingRuleTile.SiblingGroup.Terrain);
        // Covers a sibling from another group, plain rule and tile instances, and a null
        // neighbour; none of them counts as This.
        foreach (TileBase other in new TileBase[] { Sibling(ExampleSiblingRuleTile.SiblingGroup.Poles), new RuleTile(), new Tile(), null })
        {
            Assert.False(tile.RuleMatch(RuleTile.TilingRule.Neighbor.This, other));
            Assert.True(tile.RuleMatch(RuleTile.TilingRule.Neighbor.NotThis, other));
        }
    }

    [Fact]
    public void OverrideTileCountsAsItsInstanceTile()
    {
        ExampleSiblingRuleTile tile = Sibling(ExampleSiblingRuleTile.SiblingGroup.Poles);
        // The override is judged by its m_InstanceTile, so the same-group instance matches and the
        // other does not.
        RuleOverrideTile same = new RuleOverrideTile { m_InstanceTile = Sibling(ExampleSiblingRuleTile.SiblingGroup.Poles) };
        RuleOverrideTile other = new RuleOverrideTile { m_InstanceTile = Sibling(ExampleSiblingRuleTile.SiblingGroup.Terrain) };
        Assert.True(tile.RuleMatch(RuleTile.TilingRule.Neighbor.This, same));
        Assert.False(tile.RuleMatch(RuleTile.TilingRule.Neighbor.This, other));
        Assert.True(tile.RuleMatch(RuleTile.TilingRule.Neighbor.NotThis, other));
    }

    [Fact]
    public void OtherNeighbourRulesFallBackToRuleTile()
    {
        ExampleSiblingRuleTile tile = Sibling(ExampleSiblingRuleTile.SiblingGroup.Terrain);
        // Values 0 and 3 are neither This nor NotThis, and both return true here through the base
        // matching.
        Assert.True(tile.RuleMatch(0, new Tile()));
        Assert.True(tile.RuleMatch(3, Sibling(ExampleSiblingRuleTile.SiblingGroup.Poles)));
    }
}
