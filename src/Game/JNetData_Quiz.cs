/*
 * Serializable quiz record holding question text, an integer Answer and a Views array that starts
 * as four null strings.
 */
using System;

namespace Zensator.Game
{
    [Serializable]
    public class JNetData_Quiz : JNetData
    {
        public long QuizID;

        public int Grade;
        public eQuizType QuizType;

        public string Question;

        public int Answer;

        public string[] Views = new string[4];
    }
}
