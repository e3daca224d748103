/*
 * Moves the player's rigidbody horizontally with WASD each frame. It keeps the vertical velocity
 * unchanged so that gravity still applies. Messenger key events for W start a looping camera bob
 * and switch it to play once on release. Start must add the bob clip to the camera animation
 * before OnKeyPressed can play it by name.
 */
using UnityEngine;

public class PlayerController : MonoBehaviour
{
    public float speed = 6.0f;
    public CameraAnimations cameraAnimations;
    void Start()
    {
        Messenger.Instance.Subscribe(new Messenger.Subscription<KeyPressedEventArgs>(OnKeyPressed));
        Messenger.Instance.Subscribe(new Messenger.Subscription<KeyReleasedEventArgs>(OnKeyReleased));
        Camera.main.animation.AddClip(cameraAnimations.BobAnimation, cameraAnimations.BobAnimation.name);
    }
   
    void Update()
    {
        // Only the y component is reused below, so falling and other vertical motion survive each
        // overwrite.
        var yRigidbodyVelocity = rigidbody.velocity;
        var movement = Vector3.zero;

        if (Input.GetKey(KeyCode.W))
            movement += transform.forward;
        if (Input.GetKey(KeyCode.S))
            movement -= transform.forward;
        if (Input.GetKey(KeyCode.D))
            movement += transform.right;
        if (Input.GetKey(KeyCode.A))
            movement -= transform.right;

        // Removes any vertical part of the forward and right vectors. Diagonal input is not
        // normalized, so W+D moves at about 1.41 × speed.
        movement.y = 0;

            rigidbody.velocity = movement * speed + new Vector3(0, yRigidbodyVelocity.y, 0);
        
    }

    private void OnKeyPressed(KeyPressedEventArgs e)
    {
        if (e.KeyCode == KeyCode.W)
        {
            Camera.main.animation.Play(cameraAnimations.BobAnimation.name);
            Camera.main.animation.wrapMode = WrapMode.Loop;
        }
    }

    private void OnKeyReleased(KeyReleasedEventArgs e)
    {
        if (e.KeyCode == KeyCode.W)
        {

            // Release does not stop the bob; it only changes wrapMode from Loop to Once.
            Camera.main.animation.wrapMode = WrapMode.Once;
        }
    }
}
