/*
 * Moves the player's CharacterController with a touch joystick on the left half of the screen,
 * relative to the camera, while pulling the player down at a constant rate. The first finger to
 * touch down on the left half is locked as the joystick. Its drag direction from the touch-down
 * point picks the movement, and releasing it, or having no touches at all, frees the lock. Awake
 * takes the main canvas camera and adds MouseLook to it.
 */
using UnityEngine;
using Assets.Scripts.Com.Cyvalio.Game.Core;

public class SimpleControls : MonoBehaviour
{
    private Camera _player_camera;
    private CharacterController _character_controller;
    private Quaternion _targetRot;
    private float _speed = 2.0f;
    private float _jump_speed = 8.0F;
    private float _gravity = -9.8F;
    private float _sensitivity_x = 8.0F;
    
    private bool _touch_locked;
    private int _locked_finger_id = -1;
    private Vector2 _anchor_position;

    // Use this for initialization
    void Awake()
    {
        _player_camera = Main.main_canvas.camera;
        _character_controller = GetComponent<CharacterController>();
        _player_camera.gameObject.AddComponent<MouseLook>();
    }

    void Start()
    {
    }

    public void setPlayerPosition(Vector3 position)
    {
        transform.position = position;
    }

    // Update is called once per frame
    void Update()
    {
        
        Vector3 moveDirection = Vector3.zero;
        moveDirection.y = 1;

        if (Input.touchCount > 0)
        {
            for (int i = 0; i < Input.touchCount; i++)
            {
                Touch touch = Input.GetTouch(i);
                // A locked finger unlocks when it ends, even if it has drifted onto the right
                // half.
                if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
                {
                    if (_touch_locked && _locked_finger_id == touch.fingerId)
                    {
                        _touch_locked = false;
                        _locked_finger_id = -1;
                    }
                }
                // On a 1920-pixel-wide screen, only touches with x below 960 count.
                if (touch.position.x < Screen.width / 2f)
                {
                    if (touch.phase == TouchPhase.Began && !_touch_locked)
                    {
                        _touch_locked = true;
                        _locked_finger_id = touch.fingerId;
                        _anchor_position = touch.position;
                    }
                    // A locked finger that moves onto the right half keeps the lock but gives no
                    // movement that frame.
                    if ((touch.phase == TouchPhase.Moved || touch.phase == TouchPhase.Stationary) && _locked_finger_id == touch.fingerId)
                    {
                        // Only the direction from the anchor counts, not the drag length. With the
                        // 2.0 speed, a drag straight up moves along the camera's forward * 2.
                        Vector3 direction = (touch.position - _anchor_position);
                        // A finger resting on the anchor gives a zero vector, which Normalize
                        // leaves at zero, so there is no horizontal movement.
                        direction.Normalize();
                        moveDirection = (_player_camera.transform.forward * direction.y + _player_camera.transform.right * direction.x) * _speed;
                        // Overwriting y drops the vertical part of the camera's forward vector, so
                        // looking up or down does not lift or sink the player.
                        moveDirection.y = 1;
                    }
                }
            }
        }
        else 
        {
            // Clears a lock left over once no touches remain.
            if (_touch_locked)
            {
                _touch_locked = false;
                _locked_finger_id = -1;
            }
        }

        // y is always 1 here, so the fall is a fixed -9.8 units per second rather than
        // accelerating gravity; at 60 frames per second that is about -0.16 per frame.
        moveDirection.y *= _gravity;
        _character_controller.Move(moveDirection * Time.deltaTime);
    }

    void LateUpdate()
    {
    }
}
