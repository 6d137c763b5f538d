using UnityEngine;

// Callback type for animation end
public delegate void Callback();
// Enum of transitionable parameters
public enum TRANSITION_TYPE { POSITION, ROTATION, COLOR, SCALE };
