/*
 * A serializable pair of one correct answer and a list of incorrect answers for a bubble round.
 */
using System;
using System.Collections.Generic;

namespace phonics.Scripts.Pages
{
    [Serializable]
    public class PopLetterBubblesTask
    {
        public string CorrectAnswer;
        public List<String> IncorrectAnswers = new List<string>();
    }
}
