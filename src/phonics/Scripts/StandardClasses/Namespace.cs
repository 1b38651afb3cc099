namespace phonics.Scripts.StandardClasses
{
    // Imported by the whack-a-mole and make-words tasks managers; nothing in it is used (the list
    // helpers they call come from FenvilorLib's StandardClassesExtended), so it holds no types.
}
