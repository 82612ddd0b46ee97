/*
 * Holds three donation codes, 1 to 3.
 */
using UnityEngine;

public class LMDonationId
{
	public const int LM_Donation_Gold = 1;
	public const int LM_Donation_Cash_1 = 2;
	public const int LM_Donation_Cash_2 = 3;
}
