/*
 * Hold-to-repeat cargo button, where the GameObject's name picks the cargo type and the direction.
 * A press changes cargo by 1 at once. If the button is still held after 0.5 s, Update changes it
 * by 30 every frame until release, and then CargoCalculate runs once. status tracks whether the
 * button is held, and oneclick holds the time repeating may begin.
 */
using UnityEngine;
using UnityEngine.EventSystems;


public class PlusMinus : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    public SpaceMap spacemap;
    bool status;
    float oneclick;

    void Update()
    {
        // Runs every frame while held, so the rate follows frame rate: at 60 frames per second,
        // each held second past the delay moves 1800 units.
        if (status == true & Time.time > oneclick)
        {
            // Names not listed here change nothing.
            switch (gameObject.name)
            {
                case "OrganicPlus":
                    spacemap.CargoPlus("organic", 30);
                    break;
                case "OrganicMinus":
                    spacemap.CargoMinus("organic", 30);
                    break;
                case "MetalPlus":
                    spacemap.CargoPlus("metal", 30);
                    break;
                case "MetalMinus":
                    spacemap.CargoMinus("metal", 30);
                    break;
                case "FuelPlus":
                    spacemap.CargoPlus("fuel", 30);
                    break;
                case "FuelMinus":
                    spacemap.CargoMinus("fuel", 30);
                    break;
                case "O2Plus":
                    spacemap.CargoPlus("o2", 30);
                    break;
                case "O2Minus":
                    spacemap.CargoMinus("o2", 30);
                    break;
                case "EnergyPlus":
                    spacemap.CargoPlus("energy", 30);
                    break;
                case "EnergyMinus":
                    spacemap.CargoMinus("energy", 30);
                    break;
            }
        }
    }
    void IPointerDownHandler.OnPointerDown(PointerEventData eventData)
    {
        // Only the first press sets the delay; another pointer down while already held keeps the
        // earlier start time.
        if (status == false)
        {
            oneclick = Time.time + 0.5f;
        }
        status = true;
        switch (gameObject.name)
        {
            case "OrganicPlus":
                spacemap.CargoPlus("organic", 1);
                break;
            case "OrganicMinus":
                spacemap.CargoMinus("organic", 1);
                break;
            case "MetalPlus":
                spacemap.CargoPlus("metal", 1);
                break;
            case "MetalMinus":
                spacemap.CargoMinus("metal", 1);
                break;
            case "FuelPlus":
                spacemap.CargoPlus("fuel", 1);
                break;
            case "FuelMinus":
                spacemap.CargoMinus("fuel", 1);
                break;
            case "O2Plus":
                spacemap.CargoPlus("o2", 1);
                break;
            case "O2Minus":
                spacemap.CargoMinus("o2", 1);
                break;
            case "EnergyPlus":
                spacemap.CargoPlus("energy", 1);
                break;
            case "EnergyMinus":
                spacemap.CargoMinus("energy", 1);
                break;
        }

    }
    /// <summary>
    /// Totals are recalculated only on release, not on each step.
    /// </summary>
    void IPointerUpHandler.OnPointerUp(PointerEventData eventData)
    {
        status = false;
        spacemap.CargoCalculate();

    }
}
