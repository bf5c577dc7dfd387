/*
 * How a new value of a statistic is combined with the saved one (see StatInt and StatFloat).
 */
public enum StatMixType {
	Set,
	Sum,
	Min,
	Max,
	Average,
	Ranged
}
