// The custom environment.
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class CustomTests
    {
        // The custom environment of a track, reached from the menu's custom route, with the
        // train held still so that the camera stays over the ground.
        static Play Custom(int track)
        {
            Play play = new Play("Menu3d");
            // From the menu, PrevLevel then StartSelectedLevel leads to the track selector, which
            // starts at track 0. Calling NextTrack track times therefore selects the wanted track.
            play.Run("call Menu3D.PrevLevel", "call Menu3D.StartSelectedLevel", "frames 2");
            for (int i = 0; i < track; i++)
                play.Run("call TrackSelector.NextTrack");
            // Speed 0 holds the train. The slider, which the driving tests show sets the speed, is
            // put at 0 as well. The cursor then rests at the middle of the screen, where Place
            // clicks.
            play.Run("call TrackSelector.StartCustomizationLevel", "frames 3", "set SplineWalkerCon.Speed 0", "set Slider.value 0", "mouse 960 540");
            return play;
        }

        /// <summary>
        /// Holds a press for three frames, releases it and runs two more frames. It returns the
        /// log, which callers search for messages such as the object counter.
        /// </summary>
        static string Place(Play play) { return play.Run("down", "frames 3", "up", "frames 2"); }

        // Presses what stands at over, from a camera straight above it, releases outside the screen
        // area, and presses it again.
        static void PressReleaseOutsideAndPressAgain(Play play, Vector3 over)
        {
            // Fifty units above the point and pitched 90 degrees down, the camera sees over at
            // 960, 540, the middle of the screen, where the presses land. 100, 540 is the spot the
            // edge test shows places nothing.
            Camera.main.transform.position = over + new Vector3(0, 50, 0);
            Camera.main.transform.rotation = Quaternion.Euler(90, 0, 0);
            play.Run("mouse 960 540", "down", "frames 1", "mouse 100 540", "up", "frames 1", "mouse 960 540", "frames 1", "down", "frames 1");
        }

        /// <summary>
        /// Counts only objects whose name starts with Item and whose direct parent is named
        /// PrefabContainer.
        /// </summary>
        static GameObject[] Placed() { return Host.SceneObjects.Where(g => g.name.StartsWith("Item") && g.transform.parent != null && g.transform.parent.name == "PrefabContainer").ToArray(); }

        [Fact]
        public void TrackSelectorWrapsStartsAndClears()
        {
            Play play = new Play("TrackSelector");
            TrackSelector selector = play.Find<TrackSelector>();
            // PrevTrack from track 0 wraps to track 2, and NextTrack from 2 wraps back to 0, so
            // three previews cycle.
            play.Run("call TrackSelector.PrevTrack");
            Assert.Same(selector.TrackSprites[2], selector.PreviewImage.sprite);
            play.Run("call TrackSelector.NextTrack");
            Assert.Same(selector.TrackSprites[0], selector.PreviewImage.sprite);
            // Saved keys end in a dash and the track number. Clearing drops the PlacedObjectsIndex
            // key but leaves the count key.
            PlayerPrefs.SetInt("PlacedObjectsIndex98-8", 3);
            PlayerPrefs.SetInt("PlacedObjectsCount-8", 99);
            play.Run("call TrackSelector.ClearAllEnvironments");
            Assert.False(PlayerPrefs.HasKey("PlacedObjectsIndex98-8"));
            Assert.True(PlayerPrefs.HasKey("PlacedObjectsCount-8"));
            // PrevTrack from 0 selects track 2 again. Starting records level 14 and that track in
            // PlayerPrefs, then loads CustomEnvironment.
            Assert.Contains("Scene: CustomEnvironment", play.Run("call TrackSelector.PrevTrack", "call TrackSelector.StartCustomizationLevel", "frames 2"));
            Assert.Equal(14, PlayerPrefs.GetInt("LevelRequested"));
            Assert.Equal(2, PlayerPrefs.GetInt("TrackRequested"));
            // Escape and BackToMenu each lead back to Menu3d from a fresh selector.
            Assert.Contains("Scene: Menu3d", new Play("TrackSelector").Run("key Escape", "frames 1"));
            Assert.Contains("Scene: Menu3d", new Play("TrackSelector").Run("call TrackSelector.BackToMenu", "frames 1"));
        }

        [Fact]
        public void TheRequestedTrackStartsInEditMode()
        {
            Play play = Custom(1);
            CustomEnvironment custom = play.Find<CustomEnvironment>();
            // Only the requested track's premade track is active, and every walker in both
            // directions runs on that track's spline.
            Assert.False(custom.PremadeTracks[0].activeSelf);
            Assert.True(custom.PremadeTracks[1].activeSelf);
            Assert.All(custom.SplineWalkers, w => Assert.Same(custom.MainSplines[1], w.Spline));
            Assert.All(custom.OppositeSplineWalkers, w => Assert.Same(custom.OppositeSplines[1], w.Spline));
            // Edit mode pauses all audio and shows the edit canvas instead of the play canvas. It
            // also shows child 1 of the first distance script's object.
            Assert.True(custom.EditMode);
            Assert.True(AudioListener.pause);
            Assert.True(custom.CanvasItemsEdit[0].activeSelf);
            Assert.False(custom.CanvasItemsPlay[0].activeSelf);
            Assert.True(custom.PrefabsDistanceScripts[0].transform.GetChild(1).gameObject.activeSelf);
        }

        [Fact]
        public void AClickPlacesTheChosenObjectOnTheGround()
        {
            Play play = Custom(1);
            CustomEnvironment custom = play.Find<CustomEnvironment>();
            // PrevPrefab from 0 wraps to the last prefab, the first NextPrefab wraps back to 0 and
            // the second gives 1. The choice is saved under ItemIndex-1 for track 1.
            play.Run("call CustomEnvironment.PrevPrefab", "call CustomEnvironment.NextPrefab", "call CustomEnvironment.NextPrefab", "frames 1");
            Assert.Equal(1, PlayerPrefs.GetInt("ItemIndex-1"));
            Assert.Same(custom.PrefabPreview[1], custom.CurrentPrefabPreview.sprite);
            // The press alone creates the chosen prefab as a clone and makes the follow camera
            // track it.
            play.Run("down", "frames 1");
            GameObject item = custom.CurrentItem;
            Assert.Equal("Item1(Clone)", item.name);
            Assert.Same(item.transform, play.Find<FollowCamera>().target);
            // The release places the object. The counter reads 1 of 100, nothing is held and the
            // object is first on the undo stack. It stands on the ground at height 0 to two
            // places, with its outline off and ModifyPrefab on.
            Assert.Contains("ObjectCounter: 1/100", Place(play) + play.Run("show"));
            Assert.Null(custom.CurrentItem);
            Assert.Same(item, custom.UndoStack[0]);
            Assert.Equal(0, item.transform.position.y, 2);
            Assert.True(item.GetComponent<ModifyPrefab>().enabled);
            Assert.False(item.GetComponent<cakeslice.Outline>().enabled);
            Assert.Equal(new[] { 1 }, custom.PlacedObjectsIndex);

            // Off the placed object, which stands under the middle of the screen.
            play.Run("call CustomEnvironment.ChangeRotation", "mouse 1200 540", "down", "frames 1");
            // ChangeRotation turns the newly held object 90 degrees and flips the rotate button by
            // setting its x scale to -1.
            Assert.Equal(90, Quaternion.Angle(Quaternion.identity, custom.CurrentItem.transform.rotation), 1);
            Assert.Equal(-1, custom.RotateButton.transform.localScale.x);
            Place(play);
            // Rotation is kept per placed object, in order: the first is unturned and the second
            // turned.
            Assert.Equal(new[] { false, true }, custom.PlacedObjectsRotate);
        }

        [Fact]
        public void ClicksAtTheScreenEdgesPlaceNothing()
        {
            Play play = Custom(1);
            CustomEnvironment custom = play.Find<CustomEnvironment>();
            // A press near the left edge, at 100, creates nothing that gets placed.
            play.Run("mouse 100 540", "down", "frames 2", "up", "frames 1");
            Assert.Empty(Placed());
            // At the right edge the object is made but stays where it starts.
            play.Run("mouse 1800 540", "down", "frames 2", "up", "frames 1");
            // A StackIndex of -1 means nothing is on the undo stack.
            Assert.Equal(custom.StartingPrefabPos.position, custom.CurrentItem.transform.position);
            Assert.Equal(-1, custom.StackIndex);
        }

        [Fact]
        public void UndoKeepsTheLastTenPlacements()
        {
            Play play = Custom(1);
            CustomEnvironment custom = play.Find<CustomEnvironment>();
            // The first object goes at the middle and the other eleven at 1200, 540, making twelve
            // placements in all.
            Place(play);
            play.Run("mouse 1200 540");
            for (int i = 1; i < 12; i++)
                Place(play);
            // The undo stack keeps only the last ten placements, so its index stops at 9 while all
            // twelve positions are recorded.
            Assert.Equal(9, custom.StackIndex);
            Assert.Equal(12, custom.PlacedObjectsPosition.Count);
            GameObject last = custom.UndoStack[9];
            // Undoing destroys the newest object, which Unity then treats as false, and drops its
            // index entry.
            play.Run("call CustomEnvironment.UndoPlacement", "frames 1");
            Assert.False(last);
            Assert.Equal(11, Placed().Length);
            Assert.Equal(11, custom.PlacedObjectsIndex.Count);
            // Nine more undos empty the stack and the last two leave the index at -1. The two
            // oldest objects were never on the stack, so they remain.
            for (int i = 0; i < 11; i++)
                play.Run("call CustomEnvironment.UndoPlacement", "frames 1");
            Assert.Equal(-1, custom.StackIndex);
            Assert.Equal(2, Placed().Length);
        }

        [Fact]
        public void ClearAllBehindTheQuestionAndGroundTextures()
        {
            Play play = Custom(1);
            CustomEnvironment custom = play.Find<CustomEnvironment>();
            Place(play);
            play.Run("mouse 1200 540");
            Place(play);
            // While the delete question is up, a click places nothing, so two objects remain.
            play.Run("call CustomEnvironment.ShowDeleteQuestion");
            Place(play);
            Assert.Equal(2, Placed().Length);
            // ClearAll removes every placed object and closes the question but keeps the parent
            // object, and the counter returns to 0.
            play.Run("call CustomEnvironment.ClearAll", "frames 1");
            Assert.Empty(Placed());
            Assert.False(custom.DeleteQuestion.activeSelf);
            Assert.True(custom.EnvironmentParentObject);
            Assert.Contains("ObjectCounter: 0/100", play.Run("show"));
            Assert.Same(custom.GroundTextures[0], custom.GroundMaterial.GetTexture("_MainTex"));
            // Starting from texture 0, four terrain changes come back to texture 0 and a fifth
            // gives texture 1.
            for (int i = 0; i < 4; i++)
                play.Run("call CustomEnvironment.ChangeTerrain");
            Assert.Same(custom.GroundTextures[0], custom.GroundMaterial.GetTexture("_MainTex"));
            play.Run("call CustomEnvironment.ChangeTerrain");
            Assert.Same(custom.GroundTextures[1], custom.GroundMaterial.GetTexture("_MainTex"));
        }

        [Fact]
        public void PlayModeSavesTheTrackAndTheNextVisitLoadsIt()
        {
            Play play = Custom(2);
            CustomEnvironment custom = play.Find<CustomEnvironment>();
            // Prefab 47 is chosen and turned before the click, so the placed object carries the
            // turn.
            play.Run("set CustomEnvironment.PrefabID 47", "call CustomEnvironment.ChangeRotation");
            Place(play);
            Quaternion turned = Placed()[0].transform.rotation;
            // Switching to play mode shows the loading screen for one frame. It saves the track
            // under keys ending in -2: terrain 1, one object and that object's position.
            play.Run("call CustomEnvironment.ChangeTerrain", "call CustomEnvironment.ToggleEditPlayMode", "frames 1");
            Assert.True(custom.Loading.activeSelf);
            play.Run("frames 1");
            Assert.False(custom.EditMode);
            Assert.False(custom.Loading.activeSelf);
            Assert.True(custom.CanvasItemsPlay[0].activeSelf);
            Assert.False(AudioListener.pause);
            Assert.True(custom.PrefabsDistanceScripts[0].enabled);
            // Play mode raises the quality level to 4 and turns the distance scripts on; returning
            // to edit mode sets the level back to 0.
            Assert.Equal(4, QualitySettings.GetQualityLevel());
            Assert.Equal(1, PlayerPrefs.GetInt("PlacedObjectsCount-2"));
            Assert.Equal(1, PlayerPrefs.GetInt("TerrainID-2"));
            Assert.Equal(custom.PlacedObjectsPosition[0], PlayerPrefsX.GetVector3("PlacedObjectsPosition0-2"));
            play.Run("call CustomEnvironment.ToggleEditPlayMode", "frames 2");
            Assert.True(custom.EditMode);
            Assert.Equal(0, QualitySettings.GetQualityLevel());
            // Leaving goes through AdScene, with LevelRequested set back to 0.
            Assert.Contains("Scene: AdScene", play.Run("call CustomEnvironment.BackToMenu", "frames 1"));
            Assert.Equal(0, PlayerPrefs.GetInt("LevelRequested"));

            // After AdScene, the menu's StartSelectedLevel opens the selector, and PrevTrack from
            // 0 selects track 2 again.
            play.Run("frames 2", "call Menu3D.StartSelectedLevel", "frames 2", "call TrackSelector.PrevTrack", "call TrackSelector.StartCustomizationLevel", "frames 3");
            custom = play.Find<CustomEnvironment>();
            // Loading restores the single object at its saved position and turn, to within a
            // degree, along with the saved ground texture.
            Assert.Single(Placed());
            Assert.Equal(PlayerPrefsX.GetVector3("PlacedObjectsPosition0-2"), Placed()[0].transform.position);
            Assert.Equal(0, Quaternion.Angle(turned, Placed()[0].transform.rotation), 1);
            Assert.Same(custom.GroundTextures[1], custom.GroundMaterial.GetTexture("_MainTex"));
        }

        [Fact]
        public void APlacedObjectIsPickedUpAndMovedAgain()
        {
            Play play = Custom(1);
            CustomEnvironment custom = play.Find<CustomEnvironment>();
            Place(play);
            GameObject item = Placed()[0];
            Vector3 before = item.transform.position;
            // With prefab 1 chosen, pressing the placed object picks it up instead of making a new
            // one. While it is held, PrefabID shows the held object's prefab, 0.
            Assert.Contains("Move Object", play.Run("call CustomEnvironment.NextPrefab", "down", "frames 1"));
            Assert.Same(item, custom.CurrentItem);
            Assert.Equal(0, custom.PrefabID);
            play.Run("mouse 1000 500", "frames 2");
            Assert.NotEqual(before, item.transform.position);
            // The release logs Release Object, frees the object and restores the chosen prefab 1,
            // without adding a second object.
            Assert.Contains("Release Object", play.Run("up", "frames 1"));
            Assert.Null(custom.CurrentItem);
            Assert.Equal(1, custom.PrefabID);
            Assert.Single(Placed());
            // Released outside the screen area, it stays held, and pressing it again keeps it.
            PressReleaseOutsideAndPressAgain(play, item.transform.position);
            Assert.True(item);
            Assert.Same(item, custom.CurrentItem);
        }

        [Fact]
        public void MarkersMoveTheirControlPointsAndAreSavedPerTrack()
        {
            Play play = Custom(1);
            CustomEnvironment custom = play.Find<CustomEnvironment>();
            ModifyTrack modify = play.Find<ModifyTrack>();
            // Track 1 has four markers, and marker 1 belongs to the control point at 200, 0, 0.
            Assert.Equal(4, modify.Markers.Count);
            GameObject marker = modify.Markers[1];
            CurvySplineSegment point = marker.GetComponent<MoveTrackSegment>().MySplineSegment;
            Assert.Equal(new Vector3(200, 0, 0), point.transform.position);
            // With the camera straight above the point, the press at the screen middle hits the
            // marker. The follow camera's TrackModifier stays set while the marker is held.
            Camera.main.transform.position = new Vector3(200, 50, 0);
            Camera.main.transform.rotation = Quaternion.Euler(90, 0, 0);
            play.Run("down", "frames 1");
            Assert.Same(marker, custom.CurrentItem);
            Assert.True(play.Find<FollowCamera>().TrackModifier);
            // Dragging moves the marker, and its control point follows. On release, TrackModifier
            // is cleared.
            play.Run("mouse 1000 540", "frames 2", "up", "frames 1");
            Assert.NotEqual(new Vector3(200, 0, 0), point.transform.position);
            Assert.Equal(marker.transform.position, point.transform.position);
            Assert.False(play.Find<FollowCamera>().TrackModifier);
            Vector3 moved = point.transform.position;
            // Released outside the screen area, it stays held, and pressing it again keeps it.
            PressReleaseOutsideAndPressAgain(play, moved);
            // The last press leaves the marker held, so this release ends it before the position
            // is read again.
            play.Run("up", "frames 1");
            Assert.True(marker);
            moved = point.transform.position;
            // Saving writes the marker count under the track's key, here 4 for track 1.
            play.Run("call ModifyTrack.SaveEnvironment");
            Assert.Equal(4, PlayerPrefs.GetInt("TrackMarkerCount-1"));

            // Reloading applies the saved position to control point 1 of track 1's main spline,
            // and the next load logs the count it found.
            play.Run("load CustomEnvironment", "frames 1");
            Assert.Equal(moved, play.Find<CustomEnvironment>().MainSplines[1].ControlPoints[1].transform.position);
            Assert.Contains("Found Marker Count4", play.Run("load CustomEnvironment"));
        }

        [Fact]
        public void OnlyFreeOrLinkingControlPointsGetMarkers()
        {
            Play play = Custom(0);
            ModifyTrack modify = play.Find<ModifyTrack>();
            // Track 0 gets 24 markers. There is none for the first control point of SidingSpline,
            // and at least one for a point that has a connection.
            Assert.Equal(24, modify.Markers.Count);
            Assert.DoesNotContain(modify.Markers, m => m.GetComponent<MoveTrackSegment>().MySplineSegment.Spline.name == "SidingSpline" && m.name == "CP00");
            Assert.Contains(modify.Markers, m => m.GetComponent<MoveTrackSegment>().MySplineSegment.Connection);
            // Play mode hides the markers' renderers.
            play.Run("call CustomEnvironment.ToggleEditPlayMode", "frames 3");
            Assert.False(modify.Markers[0].GetComponent<MeshRenderer>().enabled);
        }

        [Fact]
        public void TerrainIsRaisedLoweredSavedAndLoaded()
        {
            Play play = Custom(1);
            TerrainPainter painter = play.Find<TerrainPainter>();
            TerrainData data = Terrain.activeTerrain.terrainData;
            // While editing, a click places an object, which then stands under the cursor.
            play.Run("call CustomEnvironment.ToggleEditPlayMode", "frames 2", "down", "wait 0.5", "up", "frames 1");
            float[,] heights = data.GetHeights(0, 0, 33, 33);
            float top = heights.Cast<float>().Max();
            // The cursor's ray meets the ground at x 154.8, z 0: heightmap row 16, column 26.
            Assert.Equal(top, heights[16, 26]);
            // Half a second of raising lifts the top between 0.0035 and 0.0065 above the flat
            // 0.0661, while the corner stays flat.
            Assert.InRange(top, 0.0661f + 0.0035f, 0.0661f + 0.0065f);
            Assert.Equal(0.0661f, heights[0, 0]);
            // Painting leaves layer 1 empty at the corner but puts weight somewhere in the 33 by
            // 33 patch.
            float[,,] maps = data.GetAlphamaps(0, 0, 33, 33);
            Assert.Equal(0, maps[0, 0, 1]);
            Assert.Contains(maps.Cast<float>(), w => w > 0);
            // These heights are saved before lowering, so the reload below brings the raised top
            // back.
            play.Run("call TerrainPainter.SaveHeights");

            // Lowering for 1.5 seconds goes down only to 0.0661, to four places. The stronger
            // lowering goes more than 0.003 below that in half a second.
            play.Run("call TerrainPainter.SwitchToDown", "down", "wait 1.5", "up", "frames 1");
            Assert.Equal(0.0661f, data.GetHeights(0, 0, 33, 33).Cast<float>().Min(), 4);
            play.Run("call TerrainPainter.SwitchToDownMore", "down", "wait 0.5", "up", "frames 1");
            Assert.True(data.GetHeights(0, 0, 33, 33).Cast<float>().Min() < 0.0661f - 0.003f);

            play.Run("load CustomEnvironment");
            Assert.Equal(top, Terrain.activeTerrain.terrainData.GetHeights(0, 0, 33, 33).Cast<float>().Max());
            // ResetHeights flattens the terrain back to 0.0661 everywhere in the patch.
            play.Run("call TerrainPainter.SwitchToUp", "call TerrainPainter.ResetHeights");
            Assert.Equal(0.0661f, Terrain.activeTerrain.terrainData.GetHeights(0, 0, 33, 33).Cast<float>().Max());
        }
    }
}
