/*
 * MonoBehaviour holding console window and input objects; it logs one line on Start and sleeps
 * each Update.
 */
using System.Threading;
using UnityEngine;

namespace Zensator
{
    public class JServerConsole : MonoBehaviour
    {
        Windows.ConsoleWindow	console	= new Windows.ConsoleWindow();
        Windows.ConsoleInput	input	= new Windows.ConsoleInput();
        string strInput;
        private int count;

        private void Awake()
        {
            
        }

        void Start()
        {
            JLogger.Write("TEST-1");
        }

        void OnInputText( string obj ) 
	    {

	    }

	    void Update() 
	    {
            // Blocking 10 ms per frame holds the frame rate to at most about 100 per second.
            Thread.Sleep(10);
        }
    }
}
