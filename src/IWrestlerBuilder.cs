/// <summary>
/// Two steps for a character: Build from a CustomInfo, then Destroy.
/// </summary>
public interface IWrestlerBuilder
{
	void Build(CustomInfo info);
	void Destroy();
}
