/*
 * Declares an AI pawn controller and its FSM subclass, neither of which adds anything to
 * JPawnController.
 */
using UnityEngine;

namespace Zensator
{
        public class JPawnAIControllerFSM : JPawnAIController
        {
        }

        public class JPawnAIController : JPawnController
        {
        }
}
