/*
 * Spins the hinge motor toward the side the transform leans, once its rotation quaternion's z
 * passes ±0.5.
 */
using UnityEngine;

public class SharScript : MonoBehaviour 
{

	public HingeJoint2D hin;
	public Transform tr;
	private JointMotor2D motor;

	void Start () 
	{
		motor = hin.motor;
	}
	
	void Update () 
	{

		if (tr.rotation.z <= -0.5f) 
		{
			motor.motorSpeed = tr.rotation.z * Time.timeScale * 100;
			// JointMotor2D is a struct, so the edited copy must be written back to take effect.
			hin.motor = motor;
		} 
		if (tr.rotation.z >= 0.5f) 
		{
			motor.motorSpeed = Mathf.Abs(tr.rotation.z * Time.timeScale * 100);
			hin.motor = motor;
		}


	}
}
