/*
 * Turns on-screen button events into movement and actions for the MyPlayerController on the same
 * object. Press handlers set direction and IsPressed, and NoMove keeps the last direction in
 * previousDirection. FixedUpdate then sets horizontal velocity on every physics step: plus or
 * minus 1 while a button is held, zero on the ground, and an eased drift in the air. The remaining
 * methods forward state changes to the player or swap button sprites.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class PlayerUIController : MonoBehaviour
{
    public enum Direction
    {
        forward,
        back,
        none
    }
    public Direction direction = Direction.none;
    public Direction previousDirection = Direction.none;
    public MyPlayerController player;
    public bool IsPressed;
    public float duration, lerp;
    // Start is called before the first frame update
    void Start()
    {

        direction = Direction.none;
        // Overwrites any inspector reference, so this component must sit on the player object.
        player = GetComponent<MyPlayerController>();
    }
    public void MoveForward()
    {
        direction = Direction.forward;
        IsPressed = true;
    }
    public void MoveBack()
    {
        direction = Direction.back;
        IsPressed = true;
    }
    public void NoMove()
    {
        // Keeping the old direction lets FixedUpdate continue an airborne drift after the button
        // is released.
        previousDirection = direction;
        direction = Direction.none;
        IsPressed = false;
    }
    public void Walk(float value)
    {
        player.SetVelocityX(value);
    }
    public void Jump()
    {
        player.OnStateChange(MyPlayerController.CharacterStates.jump);
    }
    public void Attack()
    {
        player.OnStateChange(MyPlayerController.CharacterStates.attack);
    }
    public void Idle()
    {
        NoMove();
        player.OnStateChange(MyPlayerController.CharacterStates.idle);
    }
    public void Hit()
    {
        player.OnStateChange(MyPlayerController.CharacterStates.hit);
    }
    /// <summary>
    /// Sends the same attack state as Attack.
    /// </summary>
    public void Attack_2()
    {
        player.OnStateChange(MyPlayerController.CharacterStates.attack);
    }


    public void FixedUpdate()
    {
        if (IsPressed)
        {
            
            switch (direction)
            {
                case Direction.forward:
                    player.SetVelocityX(1f);
                    break;
                case Direction.back:
                    player.SetVelocityX(-1f);
                    break;
                default:
                    break;
            }
        }
        else
        {
            if (!player._movementSettings.IsGrounded)
            {
                switch (previousDirection)
                {
                    case Direction.forward:
                        // Each step moves velocity x ten percent of the way toward 0.3. From 1 it
                        // becomes 0.93, then 0.867, so the player keeps drifting forward after a
                        // mid-air release.
                        player._movementSettings._velocity.x = Mathf.Lerp(player._movementSettings._velocity.x, 0.3f, 0.1f);
                        break;
                    case Direction.back:
                        player._movementSettings._velocity.x = Mathf.Lerp(player._movementSettings._velocity.x, -0.3f, 0.1f);
                        break;
                    default:
                        // With no remembered direction, an airborne player stops moving sideways
                        // at once.
                        player.SetVelocityX(0f);
                        previousDirection = Direction.none;
                        break;
                }
            }
            else
            {
                // On the ground, releasing stops horizontal movement and forgets the direction, so
                // a later jump starts with no drift.
                player.SetVelocityX(0f);
                previousDirection = Direction.none;
            }
        }
    }
    public void SetColorRed(Image img)
    {
        img.sprite = ResourcesController._Instance.button_arrow_red;
    }
    public void SetColorFireRed(Image img)
    {
        img.sprite = ResourcesController._Instance.button_fire_red;
    }

    public void SetColorFireGreen(Image img)
    {
        img.sprite = ResourcesController._Instance.button_fire_green;
    }
    public void SetColorGreen(Image img)
    {
        img.sprite = ResourcesController._Instance.button_arrow_green;
    }



}
