/*
 * Draws an on-screen thumbstick and a fire button with IMGUI and exposes the result through two
 * public fields: position, a unit direction from the stick base to the knob, and shooting, a flag
 * raised by the button. OnGUI picks mouse input on desktop and web platforms and touch input
 * elsewhere; both paths keep the grabbed pointer in tId, place the base where the press starts and
 * reset it on release. Layout is scaled from a 700 by 550 reference through wr and hr, and screen
 * y is flipped because GUI coordinates grow downward.
 */
using System;
using UnityEngine;

#pragma warning disable 618

[Serializable]
public class Joystick : MonoBehaviour
{
    /// <summary>
    /// Unit vector for movement, zero while nothing is held.
    /// </summary>
    public Vector2 position = Vector2.zero;
    public GUIStyle btnShootStyle;
    /// <summary>
    /// Set by the fire button and cleared by OnGUI 1 s later.
    /// </summary>
    public bool shooting;
    private string stick = "JoystickThumb";
    /// <summary>
    /// fingerId holding the stick, -1 when free; the mouse path uses 1 as its held marker.
    /// </summary>
    private int tId = -1;
    /// <summary>
    /// Finger that last hit the fire button, reset at the start of each OnGUI pass.
    /// </summary>
    private int notThisId = -1;
    /// <summary>
    /// Becomes true once the held pointer leaves the exact base center; only then is the knob drawn
    /// and position updated.
    /// </summary>
    private bool padMoving = false;
    private float w = Screen.width;
    private float h = Screen.height;
    /// <summary>
    /// Start recomputes these ratios from the current screen size.
    /// </summary>
    private float wr = Screen.width / 700f;
    private float hr = Screen.height / 550f;
    private float shootTime = 0.0f;
    private Rect stickbg_r;
    private Rect stick_r;
    public CharController player;

    public virtual void Start()
    {
        position = Vector2.zero;
        w = Screen.width;
        h = Screen.height;
        wr = w / 700;
        hr = h / 550;
        // Base is 256 and knob 96 reference pixels; a 1400 by 1100 screen gives wr and hr of 2, so
        // 512 and 192.
        stickbg_r = new Rect(0, 0, 256 * wr, 256 * hr);
        stick_r = new Rect(0, 0, 96 * wr, 96 * hr);
        shooting = false;
    }

    public virtual void OnGUI()
    {
        // Returning here leaves position and shooting at their last values.
        if (GlobalConfig.pause || player == null || !player.isControllable) return;
        // Width and height both use wr, keeping the button square in the horizontal scale.
        var btnShootR = new Rect(600 * wr, 400 * hr, 100 * wr, 100 * wr);
        notThisId = -1;
        // The draw methods dim GUI.color; restoring it here keeps the dimming to the knob.
        Color c = GUI.color;
        if (Application.platform == RuntimePlatform.WindowsEditor
            || Application.platform == RuntimePlatform.WindowsPlayer
            || Application.platform == RuntimePlatform.OSXEditor
            || Application.platform == RuntimePlatform.OSXPlayer
            || Application.platform == RuntimePlatform.LinuxPlayer
            || Application.platform == RuntimePlatform.WindowsWebPlayer
            || Application.platform == RuntimePlatform.OSXDashboardPlayer
            || Application.platform == RuntimePlatform.OSXWebPlayer)
            drawJoyMousePad(1);
        else
            drawJoyPad(1);
        GUI.color = c;
        // While a shot is recent the button draws at 60% alpha; after 1 s shooting clears and
        // shootTime returns to 0.
        if (shootTime > 0)
        {
            GUI.color = new Color(1, 1, 1, 0.6f);
            if (Time.time - shootTime > 1)
            {
                shooting = false;
                shootTime = 0;
            }
        }

        // A click, or a touch ending on the button, fires if no shot is pending or 0.7 s have
        // passed: after a shot at 5.0 s a press at 5.5 s is ignored but one at 5.8 s is accepted,
        // restarting the 1 s window.
        if (GUI.Button(btnShootR, string.Empty, btnShootStyle) || checkButtonTouched(btnShootR, h))
            if (0 == shootTime || Time.time - shootTime > 0.7f)
            {
                shooting = true;
                shootTime = Time.time;
            }
    }

    public virtual void drawJoyPad(float ar)
    {

        if (Input.touchCount <= 0) return;
        Vector2 point = Vector2.zero;
        Touch t;
        int i;
        float d;
        // With no finger held, each Began touch moves the base: centered on the touch if it stays
        // in the left half and inside the vertical margins, otherwise to the default corner. On
        // 1400 by 1100 a touch at (300, 600) puts the base at (44, 344) and the knob at (204,
        // 504).
        if (-1 == tId)
        {
            for (i = 0; i < Input.touchCount; i++)
            {
                t = Input.GetTouch(i);
                if (t.phase != TouchPhase.Began) continue;
                point = new Vector2(t.position.x, h - t.position.y);
                if (point.x < w / 2 - stickbg_r.width / 4 && point.x > 20 * wr + stickbg_r.width / 4 &&
                    point.y > stickbg_r.height / 4 && point.y < h - stickbg_r.height / 4)
                {
                    stickbg_r.x = point.x - stickbg_r.width / 2;
                    stickbg_r.y = point.y - stickbg_r.height / 2;
                }
                else
                {
                    stickbg_r.x = 20 * wr;
                    stickbg_r.y = stickbg_r.height / 2 + 20 * wr;
                }

                stick_r.x = stickbg_r.x + stickbg_r.width / 2 - stick_r.width / 2;
                stick_r.y = stickbg_r.y + stickbg_r.height / 2 - stick_r.height / 2;
                // Only a touch in the left half claims the stick; other touches keep the scan
                // going, though the base has already moved.
                if (point.x < w / 2)
                {
                    tId = t.fingerId;
                    break;
                }
            }
        }
        else
        {
            for (i = 0; i < Input.touchCount; i++)
            {
                t = Input.GetTouch(i);
                if (t.fingerId != tId) continue;
                point = new Vector2(t.position.x, h - t.position.y);
                // Release puts the base back in the default corner and zeroes position.
                if (t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled)
                {
                    tId = -1;
                    padMoving = false;
                    stickbg_r.x = 20 * wr;
                    stickbg_r.y = stickbg_r.height / 2 + 20 * wr;
                    stick_r.x = stickbg_r.x + stickbg_r.width / 2 - stick_r.width / 2;
                    stick_r.y = stickbg_r.y + stickbg_r.height / 2 - stick_r.height / 2;
                    position = Vector2.zero;
                }
                else
                {
                    d = Vector2.Distance(point, stickbg_r.center);
                    // 127 reference pixels is about half the 256 base, so within it the knob
                    // follows the finger; beyond it the knob's corner is clamped to a range around
                    // the base.
                    if (d <= 127 * hr)
                    {
                        stick_r.x = point.x - stick_r.width / 2;
                        stick_r.y = point.y - stick_r.height / 2;
                    }
                    else
                    {
                        stick_r.x = Mathf.Clamp(point.x - stick_r.width / 2,
                            stickbg_r.x - stickbg_r.width / 2 + stick_r.width / 2,
                            stickbg_r.x + stickbg_r.width / 2 + stick_r.width);
                        stick_r.y = Mathf.Clamp(point.y - stick_r.height / 2,
                            stickbg_r.y - stickbg_r.height / 2 + stick_r.height,
                            stickbg_r.y + stickbg_r.height / 2 + stick_r.height / 2);
                    }

                    // Any offset from the exact center starts padMoving, and it stays true until
                    // release.
                    if (d != 0 && !padMoving)
                        padMoving = true;
                }

                break;
            }
        }

        if (tId > -1 && padMoving)
        {
            GUI.color = new Color(1, 1, 1, 0.6f);
            GUI.DrawTexture(stick_r, Resources.Load(stick) as Texture, ScaleMode.ScaleToFit, true, ar);
            // Normalizing drops the distance, so position carries direction only; coinciding
            // centers give zero.
            position = (stick_r.center - stickbg_r.center).normalized;
        }
    }

    public virtual void drawJoyMousePad(float ar)
    {
        // Mirrors drawJoyPad with the left mouse button, but the margins, the default corner and
        // the 127 radius are in unscaled pixels.
        Vector2 point = new Vector2(Input.mousePosition.x, h - Input.mousePosition.y);
        if (-1 == tId)
        {
            if (Input.GetMouseButtonDown(0))
            {
                if (point.x < w / 2 - stickbg_r.width / 4 && point.x > 20 + stickbg_r.width / 4
                                                          && point.y > stickbg_r.height / 4 &&
                                                          point.y < h - stickbg_r.height / 4)
                {
                    stickbg_r.x = point.x - stickbg_r.width / 2;
                    stickbg_r.y = point.y - stickbg_r.height / 2;
                }
                else
                {
                    stickbg_r.x = 20;
                    stickbg_r.y = stickbg_r.height / 2 + 20;
                }

                stick_r.x = stickbg_r.x + stickbg_r.width / 2 - stick_r.width / 2;
                stick_r.y = stickbg_r.y + stickbg_r.height / 2 - stick_r.height / 2;
                // tId 1 only marks the button as held, since a mouse has no finger id.
                if (point.x < w / 2)
                    tId = 1;
            }
        }
        else
        {
            if (Input.GetMouseButtonUp(0))
            {
                tId = -1;
                padMoving = false;
                stickbg_r.x = 20;
                stickbg_r.y = stickbg_r.height / 2 + 20;
                stick_r.x = stickbg_r.x + stickbg_r.width / 2 - stick_r.width / 2;
                stick_r.y = stickbg_r.y + stickbg_r.height / 2 - stick_r.height / 2;
                position = Vector2.zero;
            }
            else
            {
                float d = Vector2.Distance(point, stickbg_r.center);
                if (d <= 127)
                {
                    stick_r.x = point.x - stick_r.width / 2;
                    stick_r.y = point.y - stick_r.height / 2;
                }
                else
                {
                    stick_r.x = Mathf.Clamp(point.x - stick_r.width / 2,
                        stickbg_r.x - stickbg_r.width / 2 + stick_r.width / 2,
                        stickbg_r.x + stickbg_r.width / 2 + stick_r.width);
                    stick_r.y = Mathf.Clamp(point.y - stick_r.height / 2,
                        stickbg_r.y - stickbg_r.height / 2 + stick_r.height,
                        stickbg_r.y + stickbg_r.height / 2 + stick_r.height / 2);
                }

                if (d != 0 && !padMoving)
                    padMoving = true;
            }
        }

        if (tId > -1 && padMoving)
        {
            GUI.color = new Color(1, 1, 1, 0.6f);
            // Resources.Load runs on every frame the knob is drawn, here and in drawJoyPad.
            GUI.DrawTexture(stick_r, Resources.Load<Texture>(stick), ScaleMode.ScaleToFit, true, ar);
            position = (stick_r.center - stickbg_r.center).normalized;
        }
    }

    /// <summary>
    /// A touch counts as a press only when it ends inside rectArea, skipping the stick's finger so
    /// steering never fires; height flips touch y into GUI space, and the first match is recorded
    /// in notThisId.
    /// </summary>
    public virtual bool checkButtonTouched(Rect rectArea, float height)
    {
        for (var i = 0; i < Input.touchCount; i++)
        {
            var t = Input.GetTouch(i);
            if (t.fingerId == tId) continue;
            if (t.phase == TouchPhase.Ended)
                if (rectArea.Contains(new Vector2(t.position.x, height - t.position.y)))
                {
                    notThisId = t.fingerId;
                    return true;
                }
        }

        return false;
    }
}
