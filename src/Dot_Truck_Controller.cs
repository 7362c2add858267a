using System.Collections.Generic;
using UnityEngine;

public class Dot_Truck_Controller : MonoBehaviour {
	// VARIABLES

	public List<Dot_Truck> truck_Infos; // The information about each individual axle
	public float maxMotorTorque; // Maximum torque the motor can apply
	public float maxSteeringAngle; // Maximum steer angle the wheel can have


	// FUNCTIONS

	// Visualizes the given wheel pair
	public void VisualizeWheel(Dot_Truck wheelPair) 
	{
		// Visualize the wheels movement
		Quaternion rotation;
		Vector3 vector;
		wheelPair.leftWheel.GetWorldPose(out vector, out rotation);
		wheelPair.leftWheelMesh.transform.position = vector;
		wheelPair.leftWheelMesh.transform.rotation = rotation;

		wheelPair.rightWheel.GetWorldPose(out vector, out rotation);
		wheelPair.rightWheelMesh.transform.position = vector;
		wheelPair.rightWheelMesh.transform.rotation = rotation;
	}

	// Update is called once per frame
	public void Update()
	{
		// Get the required inputs from the user
		float motor = maxMotorTorque * ControlFreak2.CF2Input.GetAxis("Vertical");
		float steering = maxSteeringAngle * ControlFreak2.CF2Input.GetAxis("Horizontal");
		float brakes = Mathf.Abs(ControlFreak2.CF2Input.GetAxis("Jump"));

		// Abs lets either axis direction brake; tiny values count as released.
		if (brakes > 0.001)
		{

			Debug.Log(brakes);

			// Any press brakes at the full motor torque limit, and drive torque is dropped so
			// braking and driving never combine.
			brakes = maxMotorTorque;
			motor = 0.0f;
		}
		else
		{
			brakes = 0.0f;
		}

		foreach (var wheelPair in truck_Infos) 
		{
			// Steering
			if (wheelPair.steering) 
			{
				// A reversed axle turns the opposite way: 20 degrees of input sets -20 here.
				wheelPair.leftWheel.steerAngle = wheelPair.reverseTurn ? -steering : steering;
				wheelPair.rightWheel.steerAngle = wheelPair.reverseTurn ? -steering : steering;
			}

			// Motor
			if (wheelPair.motor) 
			{
				wheelPair.leftWheel.motorTorque = motor;
				wheelPair.rightWheel.motorTorque = motor;
			}

			// Every axle brakes, not only driven or steered ones; zero releases them each frame.
			wheelPair.leftWheel.brakeTorque = brakes;
			wheelPair.rightWheel.brakeTorque = brakes;


			VisualizeWheel(wheelPair);
		}
	}
}
