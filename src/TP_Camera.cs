using UnityEngine;

/// <summary>
/// Third-person camera on a character's camera; the spawners switch it off on NPCs and bots. In
/// gameplay it stands behind the character's look-at point, turns the view with the mouse and
/// tilts it within limits; the motor turns the walking character to the view's heading. Off
/// gameplay it leaves the camera to the reading and talking views.
/// </summary>
public class TP_Camera : MonoBehaviour {
    private TP_Controller tp_controller;
    private Transform targetLookAt;
    private float leftRightRotation = 0;
	private float upDownRotation = 0;

	public float Distance = 2f;
	public float X_MouseSensitivity = 5f;
	public float Y_MouseSensitivity = 5f;
	public float Y_MinLimit = -40f;
	public float Y_MaxLimit = 40f;

	void Start () {
        tp_controller = transform.parent.GetComponent<TP_Controller>();

        // Like FP_Camera, it turns itself off on characters that are not controlled here.
        if (!tp_controller.Enabled) {
            enabled = false;
            return;
        }
        targetLookAt = GetComponent<FP_Camera>().TargetLookAt;
        // The view starts at the character's spawn heading.
        leftRightRotation = tp_controller.transform.eulerAngles.y;
	}

    void LateUpdate ()
	{
		if (GameManager.Instance.ShellPlayback.CurrentGameScreen != ShellPlayback.GameScreen.GamePlay) {
			return;
		}
        if (tp_controller.IsNpcBot || tp_controller.ControlMode != TP_Controller.ControlType.TPS) {
            return;
        }

		leftRightRotation += Input.GetAxis("Mouse X") * X_MouseSensitivity;
		// Moving the mouse up tilts the view up, which is a negative pitch.
		upDownRotation = Mathf.Clamp(upDownRotation + Input.GetAxis("Mouse Y") * Y_MouseSensitivity, Y_MinLimit, Y_MaxLimit);

		Quaternion view = Quaternion.Euler(-upDownRotation, leftRightRotation, 0);
		transform.rotation = view;
		transform.position = targetLookAt.position - view * Vector3.forward * Distance;
	}
}
