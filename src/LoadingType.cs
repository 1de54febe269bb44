// Written from its callers: type of BytesImage.loadingType (no value is named).

public enum LoadingType
{
}
