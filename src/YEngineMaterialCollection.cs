/*
 * Groups a top-level material list with further material lists; YEngine.materials exposes only the
 * top-level one.
 */
using System.Collections.Generic;

public class YEngineMaterialCollection
{
    public string collection_id = "";
    public YEngineMaterialList materials = new YEngineMaterialList();
    public List<YEngineMaterialList> nodes = new List<YEngineMaterialList>();
}
