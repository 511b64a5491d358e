/// <summary>
/// The room state of the stage (0 to 8: the index of the shown Bg01 to Bg09) that BtnManager sets
/// and reads.
/// </summary>
public class StageStat {

	public static readonly StageStat Stage = new StageStat();

	private int StageState;

	public void SetStageState(int state){
		StageState = state;
	}

	public int GetStageState(){
		return StageState;
	}
}
