/*
 * Plain data holder for a PVP opponent: the constructor stores each of its six arguments in the
 * public field of the same name.
 */
using UnityEngine;

public class InfoPVPEnemy {

	public string UseID;
	public string Usename;
	public int Rank;
	public int Power;
	public int Level;
	public string Country;
	public InfoPVPEnemy(string UseID, string Usename, int Rank, int Power, int Level,string Country){
		this.UseID=UseID;
		this.Usename=Usename;
		this.Rank=Rank;
		this.Power=Power;
		this.Level=Level;
		this.Country=Country;

	}

}
