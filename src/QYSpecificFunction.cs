/*
 * Bit flags: each member is a distinct power of two, so several switches combine in one integer.
 */
using System;

/// <summary>
/// 服务器 control.php 下发的功能开关位（SpecificFunction.getSpecificFunction）。
/// </summary>
[Flags]
public enum QYSpecificFunction
{
    Declaration = 1,
    TEL = 2,
    Active = 4,
    ShowOpenGift = 8,
    SuperGiftBoxClilider = 16,
    GiftBoxClilider = 32,
    Push = 64,
    Pirate = 128,
}
