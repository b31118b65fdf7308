// Data a facade keeps under a name for its views and actions (Facade.FetchDataProvider).
public interface IDataProvider
{
}
