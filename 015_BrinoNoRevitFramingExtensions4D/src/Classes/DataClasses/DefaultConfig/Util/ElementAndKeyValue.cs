using Autodesk.Revit.DB;
using BrinoNo.ElementExtentions.StorageClasses;

namespace BrinoNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util
{
       //-----------------------------------------------------------------------HelperClass

       /// <summary>
       /// Класс ElementAndKeyValue предназначен для хранения пары: элемента Revit и значения ключ-значение.
       /// </summary>
       public class ElementAndKeyValue
       {
           /// <summary>
           /// Конструктор класса ElementAndKeyValue.
           /// </summary>
           /// <param name="element">Экземпляр класса Element из Revit API (<see cref="Autodesk.Revit.DB.Element"/>).</param>
           /// <param name="keyValue">Значение ключа класса KeyValue из пространства имен BrinoNo.ElementExtentions.StorageClasses (<see cref="BrinoNo.ElementExtentions.StorageClasses.KeyValue"/>).</param>
           public ElementAndKeyValue(Element element, KeyValue keyValue)
           {
               // Both arguments are stored exactly as passed, with no null check, so either field
               // may be null and readers must test before use. The Revit Element is a reference
               // type, so this holder shares the caller's object and does not copy it.
               Element = element;
               // Both fields are public and writable, so any code holding this pair can replace
               // either part after construction.
               KeyValue = keyValue;
           }

           /// <summary>
           /// Поле Element класса ElementAndKeyValue представляет элемент Revit.
           /// </summary>
           public Element Element;

           /// <summary>
           /// Поле KeyValue класса ElementAndKeyValue представляет значение ключа, хранимое в экземпляре класса KeyValue из пространства имен BrinoNo.ElementExtentions.StorageClasses.
           /// </summary>
           public KeyValue KeyValue;
       }
}
