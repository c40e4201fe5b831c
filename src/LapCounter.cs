/*
 * Counts laps from trigger zones the car overlaps, using four flags that must all be set before a
 * lap is added.
 */
using UnityEngine;
using UnityEngine.UI;

public class LapCounter : MonoBehaviour
{
    public bool sector1;
    public bool sector2;
    public bool sector3;
    public bool finishline;

    public float lap;
    public Text lapText;


    void Start()
    {
    
    }

    void Update()
    {
        // F0 drops decimals, so 3 shows as "3 Lap".
        lapText.text = lap.ToString("F0")+ " Lap";
    }

    void OnTriggerStay(Collider other)
    {
        // Touching Sector1 clears finishline, so passing the line only counts after sector 1 has
        // been reached again.
        if(other.GetComponent<Collider>().tag == "Sector1")
        {
            sector1 = true;
            finishline = false;
        }

        if(other.GetComponent<Collider>().tag == "Sector2")
        {
            sector2 = true;
        }

        if(other.GetComponent<Collider>().tag == "Sector3")
        {
            sector3 = true;
        }

        if(other.GetComponent<Collider>().tag == "finishline")
        {
            finishline = true;
        }

       // OnTriggerStay fires every physics step while overlapping, so resetting all flags stops
       // one crossing adding several laps.
       if(sector1 == true && sector2 == true && sector3 == true && finishline == true) //we need the variables to set as true for the player to finish the lap lap ++
       {
           lap++;
           sector1 = false;
           sector2 = false;
           sector3 = false;
           finishline = false;
       }
    }

}
