/*
 * Pairs a version number with a fetched register-data response.
 */
using System;

public class CoLoaRegisterData
{
	public int	Version;
	public CLFetchRegisterDataResponse	Data;
}
