using System;

// A set of mutations grown on one body part of a creature family
[Serializable]
public class ParentSet
{
    public BodyPartSettings data = new BodyPartSettings();
}
