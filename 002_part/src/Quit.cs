/*
 * Pressing Escape while the shared state is "attesa" sets it to "esci" and swaps the buttons for
 * the quit panel; EsciSI quits the application, EsciNO hides the panel and returns to "attesa".
 */
using UnityEngine;
using System;

[Serializable]
public class Quit : MonoBehaviour
{
    public GameObject Pulsanti;
    public GameObject PulsantiQuit;
    public Quit() {
    }
    public void Start()
    {
        PulsantiQuit.SetActive(false);
    }
    public void Update()
    {
        if (staticVar.stato == "attesa" && Input.GetKeyDown(KeyCode.Escape))
        {
            // Once the state leaves "attesa", further Escape presses do nothing until EsciNO runs.
            staticVar.stato = "esci";
            PulsantiQuit.SetActive(true);
            Pulsanti.SetActive(false);
        }
    }
    public void EsciSI()
    {
        Application.Quit();
    }
    public void EsciNO()
    {
        PulsantiQuit.SetActive(false);
        staticVar.stato = "attesa";
    }
    public void Main()
    {
    }
}
