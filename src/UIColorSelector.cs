/*
 * Turns each player's input into a choice among ten colour slots, 0 to 9, each held as a float
 * ramp. Triggers or the mouse wheel move the ramp continuously and wrap at the ends. Shoulder
 * buttons step to an adjacent whole slot, and for player one the number keys jump straight to a
 * slot. Each frame the game is not paused, the whole slot positions a selector image between
 * minPos and maxPos. That slot is also converted to a key, which is passed to each player
 * controller and stored in the static computedKey fields.
 */
using UnityEngine;
using UnityEngine.UI;
using XInputDotNetPure;

/// <summary>
/// Handles the input and movement of the colour selector
/// </summary>
public class UIColorSelector : MonoBehaviour
{
    public Image selector;
    public Image selector2;
    public Transform minPos;
    public Transform maxPos;
    public float speed;
    public float gamePadSpeed;

    /// <summary>
    /// Static copies of each player's current key, readable without a reference to this component.
    /// </summary>
    public static float computedKey;
    public static float computedKey2;

    /// <summary>
    /// The integer part is the selected slot; the fractional part accumulates continuous trigger or
    /// wheel input between slots.
    /// </summary>
    private float ramp;
    private float ramp2;

    private GamePadState? gamePadState;
    private GamePadState? oldGamePadState;

    private GamePadState? gamePad2State;
    private GamePadState? oldGamePad2State;

    private void Start()
    {
        selector2.enabled = Common.settings && Common.settings.isCoop;

        if (Common.settings)
        {
            Debug.Log("Game coop : " + Common.settings.isCoop);

            Debug.Log("P1 Mouse : " + Common.settings.p1UsesMouse);
            Debug.Log("P1 GP : " + Common.settings.p1UsesGP);

            Debug.Log("P2 Mouse : " + Common.settings.p2UsesMouse);
            Debug.Log("P2 GP : " + Common.settings.p2UsesGP);
        }
    }

    private void Update()
    {
        // Current and previous pad states are read every frame, even when paused, so
        // isPressedFirst can detect a press that began this frame; a state without a value sends
        // input through the mouse branch instead.
        Common.PassCorrController(1, out gamePadState);
        Common.PassCorrOldController(1, out oldGamePadState);

        Common.PassCorrController(2, out gamePad2State);
        Common.PassCorrOldController(2, out oldGamePad2State);

        float moveDir = 0;
        float moveDir2 = 0;

        if (!Common.gameManager.isPaused)
        {
            if (gamePadState.HasValue)
            {
                // Only the sign of the stronger trigger matters, and the left one points backward;
                // left 0.7 and right 0.2 give -0.7. With both at 0, the negation yields -0, which
                // is not below 0, so nothing moves.
                moveDir = Mathf.Max(gamePadState.Value.Triggers.Left, gamePadState.Value.Triggers.Right);

                if (moveDir == gamePadState.Value.Triggers.Left)
                {
                    moveDir = -moveDir;
                }

                // A shoulder press steps then floors; from 3.4, left gives 2.4 then 2 and right
                // gives 4.4 then 4, and stepping below 0 wraps to 9.
                if(gamePadState.Value.Buttons.LeftShoulder.isPressedFirst(oldGamePadState.Value.Buttons.LeftShoulder))
                {
                    ramp--;

                    ramp = Mathf.Floor(ramp);

                    if (ramp < 0)
                    {
                        ramp = 9;
                    }
                }
                else if (gamePadState.Value.Buttons.RightShoulder.isPressedFirst(oldGamePadState.Value.Buttons.RightShoulder))
                {
                    ramp++;

                    ramp = Mathf.Floor(ramp);

                    if (ramp > 9)
                    {
                        ramp = 0;
                    }
                }
            }
            else if ((Common.settings && Common.settings.p1UsesMouse) || !Common.settings)
            {
                moveDir = Input.GetAxisRaw("Mouse ScrollWheel");
            }

            if (gamePad2State.HasValue)
            {
                moveDir2 = Mathf.Max(gamePad2State.Value.Triggers.Left, gamePad2State.Value.Triggers.Right);

                if (moveDir2 == gamePad2State.Value.Triggers.Left)
                {
                    moveDir2 = -moveDir2;
                }

                if (gamePad2State.Value.Buttons.LeftShoulder.isPressedFirst(oldGamePad2State.Value.Buttons.LeftShoulder))
                {
                    ramp2--;

                    ramp2 = Mathf.Floor(ramp2);

                    if (ramp2 < 0)
                    {
                        ramp2 = 9;
                    }
                }
                else if (gamePad2State.Value.Buttons.RightShoulder.isPressedFirst(oldGamePad2State.Value.Buttons.RightShoulder))
                {
                    ramp2++;

                    ramp2 = Mathf.Floor(ramp2);

                    if (ramp2 > 9)
                    {
                        ramp2 = 0;
                    }
                }
            }
            else if (Common.settings && Common.settings.p2UsesMouse)
            {
                moveDir2 = Input.GetAxisRaw("Mouse ScrollWheel");
            }

            // Positive input adds a fixed step per frame, gamePadSpeed when that player uses a
            // gamepad and speed otherwise; at slot 9 it wraps to 0 instead. With speed 0.1, 8.95
            // becomes 9.05 and is clamped to 9, and the next positive frame wraps to 0.
            if(moveDir > 0)
            {
                if (ramp >= 9)
                {
                    ramp = 0;
                }
                else
                {
                    ramp += (Common.settings && Common.settings.p1UsesGP) ? gamePadSpeed : speed;
                }
            }
            else if (moveDir < 0)
            {
                if (ramp <= 0)
                {
                    ramp = 9;
                }
                else
                {
                    ramp -= (Common.settings && Common.settings.p1UsesGP) ? gamePadSpeed : speed;
                }
            }

            if (moveDir2 > 0)
            {
                if (ramp2 >= 9)
                {
                    ramp2 = 0;
                }
                else
                {
                    ramp2 += (Common.settings && Common.settings.p2UsesGP) ? gamePadSpeed : speed;
                }
            }
            else if (moveDir2 < 0)
            {
                if (ramp2 <= 0)
                {
                    ramp2 = 9;
                }
                else
                {
                    ramp2 -= (Common.settings && Common.settings.p2UsesGP) ? gamePadSpeed : speed;
                }
            }

            // The clamps catch a step that overshot either end before the ramp is truncated to a
            // slot.
            ramp = Mathf.Clamp(ramp, 0, 9);
            ramp2 = Mathf.Clamp(ramp2, 0, 9);

            // Only player one reads number keys: key 1 selects slot 0, and so on up to key 9,
            // which selects slot 8, while key 0 selects slot 9, matching the order of the keyboard
            // row.
            for (int i = 0; i < 10; i++)
            {
                if (Input.GetKeyDown(i.ToString()))
                {
                    ramp = i != 0 ? i - 1 : 9;
                }
            }

            // Truncating the ramp gives the slot, and slot/9 is the lerp fraction, so slot 0 sits
            // at minPos and slot 9 at maxPos.
            selector.transform.position = Vector3.Lerp(minPos.position, maxPos.position, (int)ramp / 9f);
            selector2.transform.position = Vector3.Lerp(minPos.position, maxPos.position, (int)ramp2 / 9f);

            Common.playerController.ChangeKey(ColorManager.ColorIndexToKey((int)ramp));
            computedKey = ColorManager.ColorIndexToKey((int)ramp);

            // Player two's controller is updated even outside co-op; only selector2's visibility
            // depends on isCoop.
            Common.player2Controller.ChangeKey(ColorManager.ColorIndexToKey((int)ramp2));
            computedKey2 = ColorManager.ColorIndexToKey((int)ramp2);

            selector.transform.position = new Vector3(Mathf.Clamp(selector.transform.position.x, minPos.position.x, maxPos.position.x), selector.transform.position.y, selector.transform.position.z);
            selector2.transform.position = new Vector3(Mathf.Clamp(selector2.transform.position.x, minPos.position.x, maxPos.position.x), selector2.transform.position.y, selector2.transform.position.z);
        }
    }
}
