/*
 * Bit flags for a control's state. initial is zero and every other member is a distinct bit, so
 * states combine with bitwise OR.
 */
using System;


[Flags]
public enum GLUControlState {
    initial = 0,
    start = 0x1 << 0,
    visible = 0x1 << 1,
    hovered = 0x1 << 2,
    focused = 0x1 << 3,
    leftInputButtonPressed = 0x1 << 4,
    rightInputButtonPressed = 0x1 << 5,
    middleInputButtonPressed = 0x1 << 6,
    wheelRotated = 0x1 << 7,
    controlKeyPressed = 0x1 << 8,
    charKeyPressed = 0x1 << 9
}
