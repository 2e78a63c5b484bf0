// Stand-in for the EVP vehicle-physics package: the tuning and input values that the scripts set
// are kept, and nothing moves.
using UnityEngine;

namespace EVP
{
    public class VehicleController : MonoBehaviour
    {
        public float maxDriveForce;
        public float maxDriveSlip;
        public float driveForceToMaxSlip;
        public float tireFriction;
        public float maxSpeedForward;
        public float maxSpeedReverse;
        public float antiRoll;
        public float maxBrakeForce;
        public float brakeForceToMaxSlip;

        public float throttleInput;
        public float steerInput;
        public float brakeInput;
        public float handbrakeInput;
    }

    public class VehicleCameraController : MonoBehaviour
    {
        public Transform target;
    }

    public class VehicleStandardInput : MonoBehaviour
    {
        public enum ControlType { Buttons, Steering, Gyro }

        public ControlType controlType;
    }

    public class VehicleAudio : MonoBehaviour { }
}
