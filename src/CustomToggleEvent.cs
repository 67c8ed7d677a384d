using System;
using UnityEngine.Events;

[Serializable]
public class CustomToggleEvent : UnityEvent<bool> {}
