/*
 * Builds a typed DataSet holding a publishers table and a titles table, both created in
 * InitializeClass, which each constructor runs first. Error subscribers are kept in a private
 * delegate field changed under a lock on the instance.
 */
using System.Data;
using System.Runtime.Serialization;

namespace DbDll
{
public class MyDataSet :DataSet {
    private MyHandler errorHandler;
    public event MyHandler Error{
        // The lock keeps concurrent adds and removes from overwriting each other's combined
        // delegate.
        add{   lock(this){  errorHandler += value;  } }
        remove{  lock(this){  errorHandler -= value;  } }
    }
    public DataTable titles{ get{ return this.Tables["titles"]; } }
    public MyDataSet() { InitializeClass(); }
    protected MyDataSet(SerializationInfo info, StreamingContext context) {
        InitializeClass();
        // Tables already exist here, so serialized data loads into that schema; null info leaves
        // them empty.
        if(info !=null){ base.GetSerializationData(info, context); }
    }
    private void InitializeClass(){
        this.DataSetName = "MyDataSet";
        this.Namespace="http://www.tempuri.org/MyDataSet.xsd";
        this.Locale = new System.Globalization.CultureInfo("ja");
        this.CaseSensitive = true;
        this.EnforceConstraints = true;
        // Component1 fills these tables; price is money, so a value that can't be converted fails.
        DataTable publishers = this.Tables.Add("publishers");
        publishers.Columns.Add("pub_id", typeof(string));
        publishers.Columns.Add("pub_name", typeof(string));
        DataTable titles = this.Tables.Add("titles");
        titles.Columns.Add("pub_id", typeof(string));
        titles.Columns.Add("title_id", typeof(string));
        titles.Columns.Add("title", typeof(string));
        titles.Columns.Add("price", typeof(decimal));
    }//InitializeClass
}//class MyDataSet
}//namespace
