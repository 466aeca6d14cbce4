/*
 * Three button positions; an unset field of this type reads as Left, the zero value.
 */
namespace GarsaTec.Constants;

public enum ViewModeButtonPositionEnum
{
    Left,
    Center,
    Right
}
