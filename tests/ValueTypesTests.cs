/*
 * These tests drive the game's geometry through a test host, in three layers. First they check
 * pure helpers: spawn-point stepping, piece states and distances. Next they check frame-timed
 * behaviour of a slowed dash and a mobile line. Last they build whole waves from prefabs made in
 * code, where the builders attach the child objects and components the gameplay code looks up, and
 * PlayWave hands them to a Wave and messages each line. The static corner arrays serve twice, as
 * the lines' spawn points and as the expected positions, so spawn point k is always compared with
 * index k-1.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SVGImporter;
using UnityEngine;
using Xunit;

/// <summary>
/// The geometry rules play rests on: spawn points walked both ways, pieces cycling, distances, and shapes
/// and portals landing on their line's spawn points (corners numbered clockwise, as ShapeProperties states).
/// </summary>
public class ValueTypesTests : GameTest
{
    /// <summary>
    /// Corner 1 is top-left and the rest follow clockwise, so index i is spawn point i+1.
    /// </summary>
    static readonly Vector3[] SquareCorners = { new Vector3(-1, 1, 0), new Vector3(1, 1, 0), new Vector3(1, -1, 0), new Vector3(-1, -1, 0) };
    /// <summary>
    /// Listed clockwise from the top vertex, like the square.
    /// </summary>
    static readonly Vector3[] TriangleCorners = { new Vector3(0, 1.1547f, 0), new Vector3(1, -0.5774f, 0), new Vector3(-1, -0.5774f, 0) };
    /// <summary>
    /// The two line ends come first; the third entry is the origin.
    /// </summary>
    static readonly Vector3[] LineEnds = { new Vector3(-1, 0, 0), new Vector3(1, 0, 0), Vector3.zero };

    /// <summary>
    /// Compares by Euclidean distance with a 0.001 tolerance, since positions come out of float
    /// arithmetic, and reports both vectors on failure.
    /// </summary>
    static void Near(Vector3 expected, Vector3 actual)
    {
        Assert.True(Vector3.Distance(expected, actual) < 0.001f, "expected " + expected + ", got " + actual);
    }

    /// <summary>
    /// Applies next repeatedly and records each result but not the start, e.g. clockwise square
    /// from 2 for 4 steps gives 3, 4, 1, 2.
    /// </summary>
    static List<int> Walk(Func<int, int> next, int from, int steps)
    {
        var points = new List<int>();
        // The assignment inside Add feeds each step's output into the next call.
        for (int i = 0; i < steps; i++) points.Add(from = next(from));
        return points;
    }

    [Fact]
    public void SpawnPointsAndPiecesWalkEachFormBothWaysAndWrap()
    {
        var shape = new ShapeProperties();
        // Four steps from 2 come back to 2, so the sequence must wrap from 4 to 1.
        Assert.Equal(new[] { 3, 4, 1, 2 }, Walk(p => shape.NextSpawnPoint(p, Direction.ClockWise, ShapeForm.Square), 2, 4));
        // Anticlockwise goes down from 2 to 1, then wraps to the highest corner, 4.
        Assert.Equal(new[] { 1, 4, 3, 2 }, Walk(p => shape.NextSpawnPoint(p, Direction.AntiClockWise, ShapeForm.Square), 2, 4));
        Assert.Equal(new[] { 3, 1, 2 }, Walk(p => shape.NextSpawnPoint(p, Direction.ClockWise, ShapeForm.Triangle), 2, 3));
        Assert.Equal(new[] { 1, 3, 2 }, Walk(p => shape.NextSpawnPoint(p, Direction.AntiClockWise, ShapeForm.Triangle), 2, 3));
        // A line's two ends, whatever form the caller names
        Assert.Equal(new[] { 1, 2 }, Walk(p => shape.NextSpawnPoint(p, Direction.Linear, ShapeForm.Square), 2, 2));

        // The pieces' states cycle over the corners: a square's one way, a triangle's in its direction
        Assert.Equal(new[] { 2, 3, 4, 1 }, Walk(new Square().ChildState, 1, 4));
        // A fresh Triangle serves each step, so the sequence follows from the argument alone.
        Assert.Equal(new[] { 2, 3, 1 }, Walk(s => new Triangle().ChildState(s, Direction.ClockWise), 1, 3));
        Assert.Equal(new[] { 3, 2, 1 }, Walk(s => new Triangle().ChildState(s, Direction.AntiClockWise), 1, 3));
    }

    [Fact]
    public void HypotenuseIsTheDistanceBetweenTwoPoints()
    {
        var pitagora = new Pitagora();
        // A 3-4-5 case: dx 3 and dy 4 give 5, checked to 4 decimal places.
        Assert.Equal(5f, pitagora.CalculateHypotenuse(new Vector3(1, 2, 0), new Vector3(4, 6, 0)), 4);
        // Swapping the points must not change the result.
        Assert.Equal(5f, pitagora.CalculateHypotenuse(new Vector3(4, 6, 0), new Vector3(1, 2, 0)), 4);
        // Identical points give zero.
        Assert.Equal(0f, pitagora.CalculateHypotenuse(new Vector3(3, 3, 0), new Vector3(3, 3, 0)), 4);
    }

    [Fact]
    public void SlowedDashWaitsAsLongAsItsMotionIsSlowed_AMovingLinesSecondStartTakesOverAfterItsFirstTrip()
    {
        // Slow-down level 2 at 0.75 slows by 1.5: a 0.3 s wait lasts 0.45 s
        var dash = Add<Dash>("Dash");
        dash.waitTime = 0.3f;
        // The chained assignment sets both move and _slowDown.
        dash.move = dash._slowDown = true;
        dash.SlowdownValue = 2;
        // The two checks bracket the end of the lengthened wait, which must fall between frame 21
        // and frame 24.
        Host.Frame(21);
        Assert.True(dash.wait);
        Host.Frame(3);
        Assert.False(dash.wait);

        // A second start at negative coordinates counts too: past the first trip the line swings from it
        var line = Add<EnemyLine>("Line");
        line._lineType = LineType.Mobile;
        line._move = true;
        line._time = 1;
        line._endPos = new Vector3(-4, 0, 0);
        line._secondStartPosition = new Vector3(-2, -1, 0);
        // These frames take the line past its first one-second trip, so the loop below sees only
        // the later motion.
        Host.Frame(60);
        // Frame sits in the loop increment, so each position is checked before the next frame; x
        // must stay between the end at -4 and the second start at -2, with 0.01 slack.
        for (int i = 0; i < 50; i++, Host.Frame()) Assert.InRange(line.transform.position.x, -4.01f, -1.99f);
    }

    // ---- A wave as its prefab holds it: lines, a shape dash, portals ----

    static GameObject LinePrefab(string name, Vector3[] points, float circleRadius = 0)
    {
        var line = Obj(name, null, typeof(Animator), typeof(EnemyLine));
        var image = Obj("Line Image", line);
        // Only circle lines get a LineImage; its radius sets where a circle portal stands and
        // becomes that portal's parent.
        if (circleRadius > 0) image.AddComponent<LineImage>().circleRadius = circleRadius;
        // Each point becomes a child transform named from 1, placed at that point relative to the
        // line.
        line.GetComponent<EnemyLine>()._spawnPoints = points.Select((p, i) =>
        {
            var t = Obj("Spawn Point " + (i + 1), line).transform;
            t.localPosition = p;
            return t;
        }).ToArray();
        return Host.Prefab(line);
    }

    static ChildDash Piece(GameObject shape, ShapeForm form, bool shown)
    {
        // shown picks the name and, below, the scale of both renderer pieces: one for the visible
        // piece, zero for the hidden one.
        var go = Obj(shown ? "Child 01" : "Child 02", shape, typeof(Animator));
        var child = go.AddComponent<ChildDash>();
        child._moveType = form;
        child._dashChilds = new[] { Obj("Dx", go, typeof(DxDashPiece), typeof(SVGRenderer)), Obj("Sx", go, typeof(SxDashPiece), typeof(SVGRenderer)) }
            .Select(p => { p.transform.localScale = shown ? Vector3.one : Vector3.zero; return p.GetComponent<SVGRenderer>(); }).ToArray();
        Obj("Centre", go, typeof(CnAnim));
        Obj("Collider", go, typeof(PolygonCollider2D), typeof(DashEnemyCollider));
        child._curveCorona = Obj("Corona", go, typeof(Corona));
        // The corona starts inactive.
        child._curveCorona.SetActive(false);
        return child;
    }

    static GameObject ShapeDashPrefab(ShapeForm form)
    {
        // The root Dash is set to shape movement and gets two pieces of the same form: the first
        // visible, the second hidden.
        var go = Obj("Shape Dash", null, typeof(Dash));
        go.GetComponent<Dash>()._moveType = DashMovementType.Shape;
        var shape = go.AddComponent<Shape>();
        shape._childDash_01 = Piece(go, form, true);
        shape._childDash_02 = Piece(go, form, false);
        shape._curveCorona = Obj("Curve Corona", go, typeof(CurveCorona));
        shape._curveCorona.SetActive(false);
        return Host.Prefab(go);
    }

    static GameObject PortalPrefab()
    {
        var go = Obj("Portal", null, typeof(Animator), typeof(CircleCollider2D));
        go.tag = "Portal";
        var portal = go.AddComponent<Portal>();
        portal._portalSpawnPoint = Obj("Portal Spawn Point", go).transform;
        // The portal's own spawn point is offset 0.3 along local x.
        portal._portalSpawnPoint.localPosition = new Vector3(0.3f, 0, 0);
        return Host.Prefab(go);
    }

    /// <summary>A wave of the given lines, placed at (2, 3); the host fires each line's appear event.</summary>
    static Wave PlayWave(List<BrickLine> lines, List<BrickDash> enemies, List<BrickPortal> portals)
    {
        var wave = Add<Wave>("Wave");
        wave.MyManagerType = ManagerType.WaveTester;
        wave.lines = lines;
        wave.enemies = enemies;
        wave.portals = portals;
        wave.cannones = new List<BrickCannon>();
        // The wave's lines are read from LineList only after these frames.
        Host.Frame(2);
        // Every listed line gets the message, and two more frames let its effects run before the
        // wave is returned.
        foreach (EnemyLine line in wave.LineList) line.SendMessage("IncreaseLineCount");
        Host.Frame(2);
        return wave;
    }

    /// <summary>
    /// Every line sits at (2, 3, 0), so a world position is that offset plus the local corner.
    /// </summary>
    static BrickLine Line(GameObject prefab) => new BrickLine { line = prefab, linePosition = new Vector3(2, 3, 0) };

    [Theory]
    [InlineData(ShapeForm.Square, Direction.ClockWise)]
    [InlineData(ShapeForm.Square, Direction.AntiClockWise)]
    [InlineData(ShapeForm.Triangle, Direction.ClockWise)]
    [InlineData(ShapeForm.Triangle, Direction.AntiClockWise)]
    public void ShapeDashWalksItsLinesCornersWithItsPiecesTakingTurns(ShapeForm form, Direction direction)
    {
        Vector3[] corners = form == ShapeForm.Square ? SquareCorners : TriangleCorners;
        // Line indices count from 1, so _lineIndex 1 names the only line; the dash starts on spawn
        // point 2.
        var brick = new BrickDash { enemy = ShapeDashPrefab(form), _time = 0.5f, _spawnPoint = 2, _lineIndex = 1, _shapeDirection = direction, _shaperForm = form };
        PlayWave(new List<BrickLine> { Line(LinePrefab("Shape Line", corners)) }, new List<BrickDash> { brick }, new List<BrickPortal>());

        Shape shape = UnityEngine.Object.FindObjectOfType<Shape>();
        Dash dash = shape.GetComponent<Dash>();
        // Spawn point 2 is corners[1], both locally and shifted by the line's (2, 3) in the world.
        Near(corners[1], dash.transform.localPosition);
        Near(new Vector3(2, 3, 0) + corners[1], dash.transform.position);
        // The visible piece must have received Appear before it is told to Move.
        Assert.True(shape._childDash_01.GetComponent<Animator>().ConsumeTrigger("Appear"));
        shape._childDash_01.SendMessage("Move");

        // Round the whole shape and one corner more: each leg ends on the next corner, and the other piece takes over
        int corner = 2, n = corners.Length;
        ChildDash moving = shape._childDash_01, resting = shape._childDash_02;
        // The loop runs n+1 legs, so it passes the starting corner once more and tests the wrap.
        for (int leg = 0; leg <= corners.Length; leg++)
        {
            // Expected next corner: clockwise 4 becomes 4%4+1 = 1, and anticlockwise 1 becomes n;
            // a square clockwise from 2 gives 3, 4, 1, 2, 3.
            corner = direction == Direction.ClockWise ? corner % n + 1 : (corner == 1 ? n : corner - 1);
            int from = shape._spawnPoint;
            // Waits, with a 200-frame cap, until the dash records a new spawn point, which marks
            // the end of a leg.
            Assert.True(Host.FramesUntil(() => shape._spawnPoint != from, 200));
            Assert.Equal(corner, shape._spawnPoint);
            Near(corners[corner - 1], dash.transform.localPosition);
            (moving, resting) = (resting, moving);
            // Waiting until past half the new leg ensures the handover has happened before the
            // colliders are checked.
            Assert.True(Host.FramesUntil(() => dash.move && dash._shapeProgress > 0.5f, 200));
            // Only the moving piece's collider is active.
            Assert.True(moving.ChildCollider.activeSelf);
            Assert.False(resting.ChildCollider.activeSelf);
        }
    }

    [Fact]
    public void PortalsLandOnTheirLinesSpawnPointsAndSendTheirDashOnFromThere()
    {
        // One portal prefab and one square shape dash are shared by every brick.
        GameObject portal = PortalPrefab(), shapeDash = ShapeDashPrefab(ShapeForm.Square);
        var lines = new List<BrickLine>
        {
            Line(LinePrefab("Square", SquareCorners)), Line(LinePrefab("Square 2", SquareCorners)),
            Line(LinePrefab("Triangle", TriangleCorners)), Line(LinePrefab("Linear", LineEnds)),
            Line(LinePrefab("Circle", new[] { Vector3.zero }, 1.5f)),
        };
        // All bricks go anticlockwise unless changed; the line number is 1-based, matching
        // placed[line - 1].
        BrickPortal Brick(int line, DashMovementType move, ShapeForm form, int point, PortalNumber number) => new BrickPortal
        {
            _portal = portal, _dash = shapeDash, _portalNumber = number, _lineIndex = line, _dashMoveType = move,
            _dashSpawnPoint = point, _shapeDirection = Direction.AntiClockWise, _shapeForm = form,
        };
        var portals = new List<BrickPortal>
        {
            Brick(1, DashMovementType.Shape, ShapeForm.Square, 2, PortalNumber.One),
            Brick(2, DashMovementType.Shape, ShapeForm.Square, 4, PortalNumber.One),
            Brick(3, DashMovementType.Shape, ShapeForm.Triangle, 3, PortalNumber.Two),
            Brick(4, DashMovementType.Linear, ShapeForm.Square, 2, PortalNumber.Two),
            Brick(5, DashMovementType.Circle, ShapeForm.Square, 3, PortalNumber.Three),
        };
        portals[4]._shapeDirection = Direction.ClockWise;
        Wave wave = PlayWave(lines, new List<BrickDash>(), portals);
        // The checks below assume PortalList keeps the bricks' order.
        List<Portal> placed = wave.PortalList;

        // A square's portal stands just outside its corner (0.1938 on both axes), a triangle's on it, a
        // line's 0.26 past its end, a circle's on the circle at its point (3: the top)
        Near(SquareCorners[1] + new Vector3(0.1938f, 0.1938f, 0), placed[0].transform.localPosition);
        // Corner 4 at (-1, -1) is pushed outward in the negative direction on both axes.
        Near(SquareCorners[3] + new Vector3(-0.1938f, -0.1938f, 0), placed[1].transform.localPosition);
        Near(TriangleCorners[2], placed[2].transform.localPosition);
        // End 2 at (1, 0) plus 0.26 gives (1.26, 0).
        Near(LineEnds[1] + new Vector3(0.26f, 0, 0), placed[3].transform.localPosition);
        Near(new Vector3(0, 1.5f, 0), placed[4].transform.localPosition);
        // The circle portal hangs under the LineImage, while the others hang under their line.
        Assert.Same(wave.LineList[4].GetComponentInChildren<LineImage>().transform, placed[4].transform.parent);
        for (int i = 0; i < 4; i++) Assert.Same(wave.LineList[i].transform, placed[i].transform.parent);

        // A shape dash entering the first square's portal comes out of its sibling on the second square's
        // corner 4, heading anticlockwise to corner 3
        var entering = UnityEngine.Object.Instantiate(shapeDash, wave.LineList[0].transform).GetComponent<Dash>();
        entering._speed = 4;
        entering.time = 0.5f;
        // One frame passes before move is set on the entering dash.
        Host.Frame();
        entering.move = true;
        // The trigger is invoked directly with the dash's collider.
        placed[0].SendMessage("OnTriggerEnter2D", entering.GetComponentInChildren<PolygonCollider2D>());
        // Single also asserts that exactly one dash came out on the second square.
        Dash copy = wave.LineList[1].GetComponentsInChildren<Dash>().Single();
        Assert.Equal(DashType.Portal, copy._dashType);
        Near(SquareCorners[3], copy.transform.localPosition);
        // The exit heads from corner 4 at (-1, -1) to corner 3, SquareCorners[2] at (1, -1).
        Near(SquareCorners[2], copy._endPosition);
        Assert.Equal(4, copy.GetComponent<Shape>()._spawnPoint);
        // Written as leg length over speed: the side from corner 4 to corner 3 is 2 long, and the
        // entering dash's _speed is 4.
        Assert.Equal(2f / 4f, copy.time, 4);
    }
}
