/*
 * A handler type that takes one BitControl and returns nothing.
 */
using Bitverse.Unity.Gui;

public delegate void JQEvent(BitControl control);
