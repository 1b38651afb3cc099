/*
 * A serializable pair of one correct number answer and its incorrect answers.
 */
using System;
using System.Collections.Generic;

namespace phonics.Scripts.Pages
{
    [Serializable]
    public class PopNumberBubblesTask
    {
        public string CorrectAnswer;
        public List<String> IncorrectAnswers = new List<string>();
    }
}
