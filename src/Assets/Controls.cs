/*
 * Declares the player's input actions and their default bindings. Movement is a 2D vector built
 * from W, A, S and D. Sprint, jump, primary click, the two window toggles and exit are each bound
 * to a single key or mouse button.
 */
using UnityEngine.InputSystem;

// The input actions that Unity's Input System generates from Controls.inputactions, written plainly.
public class Controls
{
    public readonly PlayerActions Player = new();

    public class PlayerActions
    {
        public readonly InputAction Movement = new("Movement");
        public readonly InputAction Sprint = new("Sprint", binding: "<Keyboard>/leftShift");
        public readonly InputAction Jump = new("Jump", binding: "<Keyboard>/space");
        public readonly InputAction PrimaryClick = new("PrimaryClick", binding: "<Mouse>/leftButton");
        public readonly InputAction OpenMaterialsWindow = new("OpenMaterialsWindow", binding: "<Keyboard>/tab");
        public readonly InputAction OpenBuildingWindow = new("OpenBuildingWindow", binding: "<Keyboard>/b");
        public readonly InputAction Exit = new("Exit", binding: "<Keyboard>/escape");

        public PlayerActions()
        {
            // Up and Down give the vector's y and Right and Left its x, so W alone reads (0, 1)
            // and W with D reads a normalized diagonal.
            Movement.AddCompositeBinding("2DVector")
                .With("Up", "<Keyboard>/w")
                .With("Down", "<Keyboard>/s")
                .With("Left", "<Keyboard>/a")
                .With("Right", "<Keyboard>/d");
        }
    }
}
