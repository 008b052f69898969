// Stand-in for XInputDotNetPure (XInput gamepads): pad states as a device would report them, set by the host.
// Test control: GamePad.SetState(PlayerIndex, GamePadState) sets what GetState returns; GamePad.Reset() disconnects
// every pad. States are built with the public constructors; a default state is disconnected with everything released.
namespace XInputDotNetPure
{
    /// <summary>
    /// Keeps pad states in a four-slot table instead of reading XInput devices, so GetState gives
    /// back exactly what SetState stored, stick values unchanged, where the library passes them
    /// through a dead zone by default; of the library's set only two player indexes and six buttons
    /// are declared.
    /// </summary>
    public enum PlayerIndex
    {
        One = 0,
        Two = 1,
    }

    public enum ButtonState
    {
        Pressed = 0,
        Released = 1,
    }

    public struct GamePadButtons
    {
        private readonly bool start, back, leftShoulder, rightShoulder, a, b;

        public GamePadButtons(ButtonState start = ButtonState.Released, ButtonState back = ButtonState.Released,
            ButtonState leftShoulder = ButtonState.Released, ButtonState rightShoulder = ButtonState.Released,
            ButtonState a = ButtonState.Released, ButtonState b = ButtonState.Released)
        {
            this.start = start == ButtonState.Pressed;
            this.back = back == ButtonState.Pressed;
            this.leftShoulder = leftShoulder == ButtonState.Pressed;
            this.rightShoulder = rightShoulder == ButtonState.Pressed;
            this.a = a == ButtonState.Pressed;
            this.b = b == ButtonState.Pressed;
        }

        private static ButtonState Of(bool pressed) => pressed ? ButtonState.Pressed : ButtonState.Released;
        public ButtonState Start => Of(start);
        public ButtonState Back => Of(back);
        public ButtonState LeftShoulder => Of(leftShoulder);
        public ButtonState RightShoulder => Of(rightShoulder);
        public ButtonState A => Of(a);
        public ButtonState B => Of(b);
    }

    public struct GamePadDPad
    {
        private readonly bool up, down, left, right;

        public GamePadDPad(ButtonState up = ButtonState.Released, ButtonState down = ButtonState.Released,
            ButtonState left = ButtonState.Released, ButtonState right = ButtonState.Released)
        {
            this.up = up == ButtonState.Pressed;
            this.down = down == ButtonState.Pressed;
            this.left = left == ButtonState.Pressed;
            this.right = right == ButtonState.Pressed;
        }

        public ButtonState Up => up ? ButtonState.Pressed : ButtonState.Released;
        public ButtonState Down => down ? ButtonState.Pressed : ButtonState.Released;
        public ButtonState Left => left ? ButtonState.Pressed : ButtonState.Released;
        public ButtonState Right => right ? ButtonState.Pressed : ButtonState.Released;
    }

    public struct GamePadThumbSticks
    {
        public struct StickValue
        {
            private readonly float x, y;

            public StickValue(float x, float y)
            {
                this.x = x;
                this.y = y;
            }

            public float X => x;
            public float Y => y;
        }

        private readonly StickValue left, right;

        public GamePadThumbSticks(StickValue left, StickValue right)
        {
            this.left = left;
            this.right = right;
        }

        public StickValue Left => left;
        public StickValue Right => right;
    }

    public struct GamePadTriggers
    {
        private readonly float left, right;

        public GamePadTriggers(float left, float right)
        {
            this.left = left;
            this.right = right;
        }

        public float Left => left;
        public float Right => right;
    }

    public struct GamePadState
    {
        private readonly bool isConnected;
        private readonly GamePadButtons buttons;
        private readonly GamePadDPad dPad;
        private readonly GamePadThumbSticks thumbSticks;
        private readonly GamePadTriggers triggers;

        public GamePadState(bool isConnected, GamePadButtons buttons = default, GamePadDPad dPad = default,
            GamePadThumbSticks thumbSticks = default, GamePadTriggers triggers = default)
        {
            this.isConnected = isConnected;
            this.buttons = buttons;
            this.dPad = dPad;
            this.thumbSticks = thumbSticks;
            this.triggers = triggers;
        }

        public bool IsConnected => isConnected;
        public GamePadButtons Buttons => buttons;
        public GamePadDPad DPad => dPad;
        public GamePadThumbSticks ThumbSticks => thumbSticks;
        public GamePadTriggers Triggers => triggers;
    }

    public class GamePad
    {
        private static readonly GamePadState[] states = new GamePadState[4];

        public static GamePadState GetState(PlayerIndex playerIndex) => states[(int)playerIndex];

        public static void SetState(PlayerIndex playerIndex, GamePadState state) => states[(int)playerIndex] = state;

        public static void Reset() => System.Array.Clear(states, 0, states.Length);
    }
}
