using System;
using System.Collections.Generic;
using System.Reflection;

// Mediante esta classe se pueden leer:
// - Elementos que hay en un ensamblado, de un tipo concreto
namespace InterfazBD
{
    internal class LeerEnsamblado
    {
        // Devuelve las subclases de una clase concreta que se encuentran en un fichero determinado
        // Estan ordenadas por orden alfabético por el nombre de la clase que heredan
        public static SortedDictionary<String, Type> LeerSubClasesFichero(String fichero, Type clasePadre)
        {
            // Assembly.LoadFrom loads the file into the current domain, and it cannot be unloaded
            // afterwards.
            return LeerSubClasesEnsamblado(Assembly.LoadFrom(fichero), clasePadre);
        }

        // Devuelve las subclases de una clase concreta que se encuentran en un ensamblado determinado
        // Estan ordenadas por orden alfabético por el nombre de la clase que heredan
        public static SortedDictionary<String, Type> LeerSubClasesEnsamblado(Assembly ensamblado, Type clasePadre)
        {
            SortedDictionary<String, Type> resultado = new SortedDictionary<string, Type>();

            // Only public types are examined, so internal subclasses are never returned.
            foreach (Type tipo in ensamblado.GetExportedTypes())
            {
                // Keyed by the simple type name, so the order is by the subclass's own name. When
                // two types in different namespaces share a name, the first one found wins and the
                // other is dropped.
                if (tipo.IsSubclassOf(clasePadre) 
                    && (!tipo.IsAbstract)
                    && (!resultado.ContainsKey(tipo.Name)))
                    resultado.Add(tipo.Name, tipo);
            }

            return resultado;
        }
    }
}
