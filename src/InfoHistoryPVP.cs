using UnityEngine;

/// <summary>
/// Plain record of one past arena battle against an opponent; victory and isAttack are stored as
/// ints, not bools.
/// </summary>
public class InfoHistoryPVP {
    public int idBattle;
    public string idComperit;
    public string nameComperit;
    public int rankComperit;
    public int powerComperit;
    public string countryComperit;
    public int victory;
    public int isAttack;

    public InfoHistoryPVP(int idBattle, string idComperit, string nameComperit, int rankComperit, int powerComperit,string countryComperit,int victory,int isAttack)
    {
        this.idBattle = idBattle;
        this.idComperit = idComperit;
        this.nameComperit = nameComperit;
        this.rankComperit = rankComperit;
        this.powerComperit = powerComperit;
        this.countryComperit = countryComperit;
        this.victory = victory;
        this.isAttack = isAttack;
    }
}
