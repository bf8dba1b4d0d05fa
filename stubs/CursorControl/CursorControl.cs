// Stand-in for Pigeon Coop Toolkit's Cursor Control: it moves the cursor and sends it clicks, here
// through the engine stand-in's input (the mouse position, and a press and release of the left or
// right button that the next frame sees).
using UnityEngine;

namespace PigeonCoopToolkit.CursorControl
{
    public static class CursorControl
    {
        public static void SetLocalCursorPos(Vector2 position) { PlayerLoopDriver.SetMousePosition(new Vector3(position.x, position.y, 0f)); }
        public static void SimulateLeftClick() { PlayerLoopDriver.PressMouse(0); PlayerLoopDriver.ReleaseMouse(0); }
        public static void SimulateRightClick() { PlayerLoopDriver.PressMouse(1); PlayerLoopDriver.ReleaseMouse(1); }
    }
}
