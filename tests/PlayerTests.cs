/*
 * Exercises the player controller end to end. Each scene test builds a flat world with
 * Play.FlatGame, then feeds key, mouse and scroll commands frame by frame. It checks position,
 * facing, animator state, hotbar selection, tile arrays, tilemaps and the light texture. Player
 * looks the transform up by name on every use, so it follows whatever object is current.
 */
using UnityEngine;
using UnityEngine.Tilemaps;
using Xunit;

public class PlayerTests
{
    private static Transform Player => GameObject.Find("Player").transform;

    /// <summary>
    /// Puts the mouse 3 units to the player's right, so he turns right before he moves; the facing
    /// and animation asserts depend on this.
    /// </summary>
    private static void FaceRight() => Play.MouseOn(Player.position + new Vector3(3f, 0f));

    [Fact]
    public void WalkSprintFaceMouseAndStandWhileAiming()
    {
        Play.FlatGame();
        FaceRight();
        float start = Player.position.x;
        // The distance covers 50 held frames and the 10 after release, so it is checked against a
        // band rather than an exact value.
        Play.Do("key D down", "frames 50", "key D up", "frames 10");
        float walked = Player.position.x - start;
        Assert.InRange(walked, 2.7f, 3.1f);
        // Facing a mouse on the right means an unflipped scale of 1 and an unflipped ball sprite.
        Assert.Equal((1f, false), (Player.localScale.x, Play.Find<SpriteRenderer>("MetalBall").flipX));

        start = Player.position.x;
        // Sprinting left with Shift over the same 50 frames must cover about 5.2 to 6.2 units,
        // roughly twice the walk band.
        Play.Do("key LeftShift down", "key LeftArrow down", "frames 50", "key LeftArrow up", "key LeftShift up", "frames 10");
        Assert.InRange(start - Player.position.x, 5.2f, 6.2f);

        Play.MouseOn(Player.position - new Vector3(3f, 0f));
        start = Player.position.x;
        // With the right button held to aim, pressing A must leave x unchanged to three places.
        // The mouse on his left still flips his scale to -1 and flips the ball sprite.
        Play.Do("button 1 down", "frames 1", "key A down", "frames 30", "key A up", "button 1 up");
        Assert.Equal(start, Player.position.x, 3);
        Assert.Equal((-1f, true), (Player.localScale.x, Play.Find<SpriteRenderer>("MetalBall").flipX));
        Assert.Equal(-10f, Play.Position("Main Camera").z);
    }

    /// <summary>
    /// Holds Space until frame holdFrames of 60 and returns the highest y seen after each frame, so
    /// Peak(3) lets go after three frames. The 60 frames must also let him land, since callers
    /// check the ground height afterwards.
    /// </summary>
    private static float Peak(int holdFrames)
    {
        float peak = float.MinValue;
        Play.Do("key Space down");
        for (int frame = 0; frame < 60; frame++)
        {
            if (frame == holdFrames)
                Play.Do("key Space up");
            Play.Do("frames 1");
            peak = System.MathF.Max(peak, Player.position.y);
        }
        return peak;
    }

    [Fact]
    public void JumpRisesAndLandsAndEarlyReleaseRisesLess()
    {
        Play.FlatGame();
        float ground = Player.position.y;
        // A 25-frame hold must rise 1.1 to 1.6 units; a 3-frame tap must rise at most half of
        // that.
        float full = Peak(25) - ground;
        Assert.InRange(full, 1.1f, 1.6f);
        Assert.Equal(ground, Player.position.y, 3);
        float early = Peak(3) - ground;
        Assert.InRange(early, 0.05f, full / 2f);
        Assert.Equal(ground, Player.position.y, 3);
    }

    [Fact]
    public void AnimatorFollowsPlayerState()
    {
        Play.FlatGame();
        Animator animator = Play.Find<Animator>("Player");
        FaceRight();
        Play.Do("frames 1");
        Assert.Equal("Idle", animator.currentStateName);
        Play.Do("key D down", "frames 5");
        Assert.Equal("Walk", animator.currentStateName);
        // A stateTime above 0.05 after 5 walking frames shows that Walk keeps running instead of
        // being re-entered each frame.
        Assert.True(animator.stateTime > 0.05f, "the walk restarts every frame");
        Play.Do("key LeftShift down", "frames 2");
        Assert.Equal("Run", animator.currentStateName);
        // He walks left while the mouse is still on his right, so ReverseWalk plays.
        Play.Do("key LeftShift up", "key D up", "key A down", "frames 5");
        Assert.Equal("ReverseWalk", animator.currentStateName);
        Play.Do("key A up", "key Space down", "frames 3");
        Assert.Equal("JumpUp", animator.currentStateName);
        // Ten frames after release he is falling, so JumpDown plays.
        Play.Do("key Space up", "frames 10");
        Assert.Equal("JumpDown", animator.currentStateName);
        // The 30 extra frames let him land before aiming.
        Play.Do("frames 30", "button 1 down", "frames 2");
        Assert.Equal("Aim", animator.currentStateName);
        Play.Do("button 1 up");
    }

    [Fact]
    public void ScrollWheelCyclesHotbarAndWraps()
    {
        Play.FlatGame();
        Transform select = GameObject.Find("SelectHotBar").transform;
        Assert.Equal(4f, select.localPosition.x);
        Assert.NotNull(GameObject.Find("HandObject"));
        // The selector starts at x 4, and one scroll down wraps it to -4. Each further scroll adds
        // 1, so slot n sits at n - 5. The hand object exists only on the ninth slot, the starting
        // one.
        for (int slot = 1; slot <= 9; slot++)
        {
            Play.Scroll(-1);
            Assert.Equal(slot - 5f, select.localPosition.x);
            Assert.Equal(slot == 9, GameObject.Find("HandObject") != null);
        }
        // One more scroll down wraps to -4 again, and one scroll up wraps back to 4.
        Play.Scroll(-1);
        Assert.Equal(-4f, select.localPosition.x);
        Play.Scroll(1);
        Assert.Equal(4f, select.localPosition.x);
    }

    [Fact]
    public void EachPlacingSlotSetsItsTileId()
    {
        ProceduralTiles world = Play.FlatGame();
        (int x, int ground) = Play.Ground();
        // Expected ids for slots 1 to 7, paired by index with the one-letter tile names below; for
        // example, slot 4 places id 7 named S.
        int[] ids = { 1, 2, 3, 7, 15, 13, 16 };
        for (int slot = 1; slot <= 7; slot++)
        {
            Play.Scroll(-1);
            Play.ClickCell(0, x - 10 + slot, ground + 6);
            Assert.Equal(ids[slot - 1], world.TileMapArray[x - 10 + slot, ground + 6]);
            Assert.Equal("DGASMKN"[slot - 1].ToString(), world.mainTileMap.GetTile(new Vector3Int(x - 10 + slot, ground + 6)).name);
        }
        // The eighth slot places nothing, so cell x - 2 stays 0.
        Play.Scroll(-1);
        Play.ClickCell(0, x - 2, ground + 6);
        Assert.Equal(0, world.TileMapArray[x - 2, ground + 6]);
    }

    [Fact]
    public void PlaceBlocksFrontAndBackUnderMouse()
    {
        ProceduralTiles world = Play.FlatGame();
        (int x, int ground) = Play.Ground();
        // Two scrolls down select slot 2, which places id 2 named G.
        Play.Scroll(-1, times: 2);
        // The back tile is read before the click, to show that placing a front tile leaves it
        // untouched.
        TileBase back = world.backTileMap.GetTile(new Vector3Int(x + 4, ground + 3));
        Play.ClickCell(0, x + 4, ground + 3);
        Play.ClickCell(1, x - 4, ground + 3);
        Assert.Equal("G", world.mainTileMap.GetTile(new Vector3Int(x + 4, ground + 3)).name);
        Assert.Same(back, world.backTileMap.GetTile(new Vector3Int(x + 4, ground + 3)));
        Assert.Equal("G", world.backTileMap.GetTile(new Vector3Int(x - 4, ground + 3)).name);
        Assert.Null(world.mainTileMap.GetTile(new Vector3Int(x - 4, ground + 3)));
        Assert.Equal(2, world.BackgroundTileMapArray[x - 4, ground + 3]);
    }

    [Fact]
    public void BreakBlocksFrontAndBackUnderMouse()
    {
        ProceduralTiles world = Play.FlatGame();
        (int x, int ground) = Play.Ground();
        // Scrolling up from the starting ninth slot selects the eighth; with it selected, the
        // clicks below remove tiles.
        Play.Scroll(1);
        Play.ClickCell(0, x + 4, ground);
        Assert.Null(world.mainTileMap.GetTile(new Vector3Int(x + 4, ground)));
        Assert.Equal(0, world.TileMapArray[x + 4, ground]);
        // The opened floor cell gets light level 5.
        Assert.Equal(5, world.LightValues[x + 4, ground]);
        Assert.NotNull(world.backTileMap.GetTile(new Vector3Int(x + 4, ground)));
        // The right button at ground - 1 removes only the back tile and keeps the front one.
        Play.ClickCell(1, x - 4, ground - 1);
        Assert.Null(world.backTileMap.GetTile(new Vector3Int(x - 4, ground - 1)));
        Assert.NotNull(world.mainTileMap.GetTile(new Vector3Int(x - 4, ground - 1)));
    }

    [Fact]
    public void BreakingBuriedBlockLightsItAndItsNeighbours()
    {
        ProceduralTiles world = Play.FlatGame();
        (int x, int ground) = Play.Ground();
        int y = ground - 5;
        Texture2D light = world.lightShaderMaterials[0].GetTexture("_LightTexture");
        // Fills an 11 by 10 block of stone around the target with light 0 and the darkest colour,
        // so any light seen afterwards comes from the break.
        for (int cx = x - 5; cx <= x + 5; cx++)
        {
            for (int cy = y - 5; cy <= y + 4; cy++)
            {
                world.SetTile(7, Play.Cell(cx, cy), true);
                world.LightValues[cx, cy] = 0;
                light.SetPixel(cx, cy, world.DegradeeColors[0]);
            }
        }
        Play.Scroll(1);
        Play.ClickCell(0, x, y);

        // Both light materials share one texture, so checking it once covers both.
        Assert.Same(light, world.lightShaderMaterials[1].GetTexture("_LightTexture"));
        // The expected level is 5 minus the Manhattan distance, floored at 0. For example, (2, -1)
        // is 3 steps away, so level 2; (3, 3) is 6 steps away, so 0.
        foreach ((int dx, int dy, int level) in new[] { (0, 0, 5), (1, 0, 4), (0, -1, 4), (-2, 0, 3), (1, 1, 3), (0, 3, 2), (2, -1, 2), (-4, 0, 1), (2, 2, 1), (5, 0, 0), (3, 3, 0) })
            Assert.Equal(world.DegradeeColors[level], light.GetPixel(x + dx, y + dy));
        Assert.Equal((5, 4), (world.LightValues[x, y], world.LightValues[x - 1, y]));
    }

    [Fact]
    public void AimShootAfterDelayAndEquip()
    {
        Play.FlatGame();
        Play.Log.Clear();
        Play.Do("button 1 down", "frames 1", "button 0 down", "frames 1", "button 0 up");
        Assert.Equal("Shoot", Play.Find<Animator>("Player").currentStateName);
        // The logged message must be absent 30 frames after the click frame and present one frame
        // later, which pins the shot delay.
        Play.Do("frames 30");
        Assert.DoesNotContain("dispare!", Play.Log);
        Play.Do("frames 1");
        Assert.Contains("dispare!", Play.Log);
        Play.Do("frames 1");
        Assert.Equal("Aim", Play.Find<Animator>("Player").currentStateName);
        // Unequip and Equip remove and recreate the hand object.
        Play.Do("button 1 up", "click Player Unequip");
        Assert.Null(GameObject.Find("HandObject"));
        Play.Do("click Player Equip");
        Assert.NotNull(GameObject.Find("HandObject"));
    }
}
