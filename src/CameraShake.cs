/*
 * Shakes the camera before a blackout, in the same way as ElevatorShake.
 */
public class CameraShake : ElevatorShake
{
}
