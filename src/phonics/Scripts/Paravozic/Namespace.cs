namespace Phonics.Scripts.Paravozic
{
    // Imported by the bubble scripts (Bubble, BubbleFactory, Bottle); nothing in it is used, so it
    // holds no types.
}
