/*
 * Turns raw keyboard or gamepad input for one player into a small array of game buttons indexed by
 * the Buttons enum, and drives a fading pad vibration. Each Update saves the previous device
 * states and button array, polls the devices, and refills the array from the pad when one is
 * connected, otherwise from one of four keyboard layouts. Jump and Attack are true only on the
 * update where their key or button goes down; the other buttons stay true while held. Callers read
 * GetState and GetLastState after Update to compare frames, and ShakePad starts a rumble that
 * Update scales down to zero.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace KittyRun.Engine
{
    class ControlManager
    {
        private KeyboardState mKeyState;
        private GamePadState mPadState;
        private KeyboardState mLastKeyState;
        private GamePadState mLastPadState;
        private PlayerIndex mPlayerIndex;

        /// <summary>
        /// Sixteen slots leave room beyond the ten Buttons values, which use indices 0 to 9.
        /// </summary>
        readonly bool[] mControlButtons = new bool[16];
        readonly bool[] mLastControlButtons = new bool[16];

        // What keyboard controls are being used?
        readonly int mKeyboardControl = -1;

        /// <summary>
        /// Rumble state set by ShakePad: m_Time is the full length in seconds, m_CurrTime the time
        /// left, the motor fields the starting strengths, and m_Ratio the remaining fraction.
        /// </summary>
        float m_Time;
        float m_CurrTime;
        float m_LeftMotor;
        float m_RightMotor;
        float m_Ratio = 1.0f;

        /// <summary>
        /// Keyboard layouts 0 to 3 are recognised; with any other value and no pad connected,
        /// only Shoot and RightTrigger change, to released.
        /// </summary>
        public ControlManager(int mKeyboardControl, PlayerIndex mPlayerIndex)
        {
            this.mPlayerIndex = mPlayerIndex;
            this.mKeyboardControl = mKeyboardControl;
        }

        public void Update(GameTime mTime)
        {
            // The previous states must be saved before polling, because the edge tests for Jump
            // and Attack compare against them.
            mLastKeyState = mKeyState;
            mLastPadState = mPadState;
            mKeyState = Keyboard.GetState();
            mPadState = GamePad.GetState(mPlayerIndex);

            // Shake the pad!!!
            m_CurrTime -= (float)mTime.ElapsedGameTime.TotalSeconds;
            // The ratio falls linearly. ShakePad(0.5, 1, 1) followed by 0.25 s of updates gives a
            // ratio of 0.5 and both motors at 0.5. Before any ShakePad call, m_Time is zero and
            // m_CurrTime is not positive, so the branch below sends zero.
            m_Ratio = m_CurrTime / m_Time;

            if (m_CurrTime <= 0)
                GamePad.SetVibration(mPlayerIndex, 0.0f, 0.0f);
            else
                GamePad.SetVibration(mPlayerIndex, m_LeftMotor * m_Ratio, m_RightMotor * m_Ratio);

            // Copy data
            for (int i = 0; i < 16; i++)
                mLastControlButtons[i] = mControlButtons[i];

            if (mPadState.IsConnected)
            {
                mControlButtons[(int)Buttons.Up] = mPadState.DPad.Up == ButtonState.Pressed;
                mControlButtons[(int)Buttons.Down] = mPadState.DPad.Down == ButtonState.Pressed;
                mControlButtons[(int)Buttons.Left] = mPadState.DPad.Left == ButtonState.Pressed;
                mControlButtons[(int)Buttons.Right] = mPadState.DPad.Right == ButtonState.Pressed;

                mControlButtons[(int)Buttons.Start] = mPadState.Buttons.Start == ButtonState.Pressed;
                // Comparing with mLastPadState makes Jump a one-update pulse: holding A gives true
                // on the first update only.
                mControlButtons[(int)Buttons.Jump] = mPadState.Buttons.A == ButtonState.Pressed && mLastPadState.Buttons.A != ButtonState.Pressed;
                mControlButtons[(int)Buttons.Back] = mPadState.Buttons.Back == ButtonState.Pressed;
                mControlButtons[(int)Buttons.Attack] = mPadState.Buttons.X == ButtonState.Pressed && mLastPadState.Buttons.X != ButtonState.Pressed;
                // 0.05 is the only threshold, so any lighter pull reads as released.
                mControlButtons[(int)Buttons.RightTrigger] = mPadState.Triggers.Right > 0.050f;
                mControlButtons[(int)Buttons.Shoot] = mPadState.Buttons.B == ButtonState.Pressed;

                // The stick can only set directions to true, so it adds to the D-pad. A deflection
                // beyond 0.2 on either axis counts, and positive Y means up.
                if (mPadState.ThumbSticks.Left.X < -0.2f) mControlButtons[(int)Buttons.Left] = true;
                if (mPadState.ThumbSticks.Left.X > 0.2f) mControlButtons[(int)Buttons.Right] = true;
                if (mPadState.ThumbSticks.Left.Y < -0.2f) mControlButtons[(int)Buttons.Down] = true;
                if (mPadState.ThumbSticks.Left.Y > 0.2f) mControlButtons[(int)Buttons.Up] = true;
            }
            else
            {
                // Keyboard controls! No key maps Shoot or RightTrigger, so they are released here
                // in case a pad was holding them when it disconnected.
                mControlButtons[(int)Buttons.Shoot] = false;
                mControlButtons[(int)Buttons.RightTrigger] = false;
                // Layouts 1 and 2 both use Q and E for Jump and Attack. F9 is Start in layout 2
                // but Back in layout 3.
                if (mKeyboardControl == 2)
                {
                    mControlButtons[(int)Buttons.Up] = mKeyState.IsKeyDown(Keys.I);
                    mControlButtons[(int)Buttons.Down] = mKeyState.IsKeyDown(Keys.K);
                    mControlButtons[(int)Buttons.Left] = mKeyState.IsKeyDown(Keys.J);
                    mControlButtons[(int)Buttons.Right] = mKeyState.IsKeyDown(Keys.L);

                    mControlButtons[(int)Buttons.Start] = mKeyState.IsKeyDown(Keys.F9);
                    mControlButtons[(int)Buttons.Jump] = ((mKeyState.IsKeyDown(Keys.Q)) && (!mLastKeyState.IsKeyDown(Keys.Q)));
                    mControlButtons[(int)Buttons.Back] = mKeyState.IsKeyDown(Keys.F10);
                    mControlButtons[(int)Buttons.Attack] = ((mKeyState.IsKeyDown(Keys.E)) && (!mLastKeyState.IsKeyDown(Keys.E)));
                }
                else if (mKeyboardControl == 3)
                {
                    mControlButtons[(int)Buttons.Up] = mKeyState.IsKeyDown(Keys.T);
                    mControlButtons[(int)Buttons.Down] = mKeyState.IsKeyDown(Keys.G);
                    mControlButtons[(int)Buttons.Left] = mKeyState.IsKeyDown(Keys.F);
                    mControlButtons[(int)Buttons.Right] = mKeyState.IsKeyDown(Keys.H);

                    mControlButtons[(int)Buttons.Start] = mKeyState.IsKeyDown(Keys.F8);
                    mControlButtons[(int)Buttons.Jump] = ((mKeyState.IsKeyDown(Keys.R)) && (!mLastKeyState.IsKeyDown(Keys.R)));
                    mControlButtons[(int)Buttons.Back] = mKeyState.IsKeyDown(Keys.F9);
                    mControlButtons[(int)Buttons.Attack] = ((mKeyState.IsKeyDown(Keys.U)) && (!mLastKeyState.IsKeyDown(Keys.U)));
                }

                else if (mKeyboardControl == 1)
                {
                    mControlButtons[(int)Buttons.Up] = mKeyState.IsKeyDown(Keys.W);
                    mControlButtons[(int)Buttons.Down] = mKeyState.IsKeyDown(Keys.S);
                    mControlButtons[(int)Buttons.Left] = mKeyState.IsKeyDown(Keys.A);
                    mControlButtons[(int)Buttons.Right] = mKeyState.IsKeyDown(Keys.D);

                    mControlButtons[(int)Buttons.Start] = mKeyState.IsKeyDown(Keys.F5);
                    mControlButtons[(int)Buttons.Jump] = ((mKeyState.IsKeyDown(Keys.Q)) && (!mLastKeyState.IsKeyDown(Keys.Q)));
                    mControlButtons[(int)Buttons.Back] = mKeyState.IsKeyDown(Keys.F6);
                    mControlButtons[(int)Buttons.Attack] = ((mKeyState.IsKeyDown(Keys.E)) && (!mLastKeyState.IsKeyDown(Keys.E)));
                }
                else if (mKeyboardControl == 0)
                {
                    mControlButtons[(int)Buttons.Up] = mKeyState.IsKeyDown(Keys.Up);
                    mControlButtons[(int)Buttons.Down] = mKeyState.IsKeyDown(Keys.Down);
                    mControlButtons[(int)Buttons.Left] = mKeyState.IsKeyDown(Keys.Left);
                    mControlButtons[(int)Buttons.Right] = mKeyState.IsKeyDown(Keys.Right);

                    mControlButtons[(int)Buttons.Start] = mKeyState.IsKeyDown(Keys.F1);
                    mControlButtons[(int)Buttons.Jump] = ((mKeyState.IsKeyDown(Keys.RightControl)) && (!mLastKeyState.IsKeyDown(Keys.RightControl)));
                    mControlButtons[(int)Buttons.Back] = mKeyState.IsKeyDown(Keys.F2);
                    mControlButtons[(int)Buttons.Attack] = ((mKeyState.IsKeyDown(Keys.RightShift)) && (!mLastKeyState.IsKeyDown(Keys.RightShift)));
                }
            }
        }

        /// <summary>
        /// The returned array is the live field, not a copy, so its values change on the next
        /// Update, and any write by a caller alters this manager's state.
        /// </summary>
        public bool[] GetState()
        {
            return mControlButtons;
        }

        /// <summary>
        /// This is also the live field. Compare it with GetState to find presses: Left true there
        /// and false here means Left was just pressed.
        /// </summary>
        public bool[] GetLastState()
        {
            return mLastControlButtons;
        }

        /// <summary>
        /// Restarts any running rumble. A Time of zero or less stops vibration on the next Update.
        /// </summary>
        public void ShakePad(float Time, float LeftMotor, float RightMotor)
        {
            m_LeftMotor = LeftMotor;
            m_RightMotor = RightMotor;

            m_CurrTime = m_Time = Time;
        }

        /// <summary>
        /// The values double as indices into the button arrays, so they must stay below 16.
        /// </summary>
        public enum Buttons
        {
            Up = 0,
            Down = 1,
            Left = 2,
            Right = 3,
            Jump = 4,
            Shoot = 5,
            Start = 6,
            Back = 7,
            Attack = 8,
            RightTrigger = 9
        }
    }
}
