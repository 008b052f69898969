/*
 * Contract for objects tinted by a color and a float key that report whether they carry a color.
 */
using UnityEngine;

public interface IColorable {
    void Colorize(Color c, float key);
    bool HasColor{ get; }
}
