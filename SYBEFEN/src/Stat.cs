/*
 * The player stat an EnumButton or LabelItem is bound to; no stat is named anywhere any more.
 */
public enum Stat
{
}
