using BD;
using System;
using System.Collections.Generic;

namespace InterfazBD
{
    public abstract class ComprobarBD
    {
        // Elemento que hay que comprobar
        public abstract int Version
        {
            get;
        }

        // Código que se añade de forma manual al principio de la función EjecutarComprobacion
        // - No intentar hacer más modificaciones con el contexto, mejor si se necesitan modificaciones en el código a ejecutar por este módulo
        // - No modificar manualmente el código en el módulo principal, se debería repetir al desarrollar otra versión
        public virtual void EjecutarCodigoPRE(BDDataContext DC)
        {
        }

        // Código que se añade de forma manual al final de la función EjecutarComprobacion
        // - Se puede modificar más cosas en el contexto
        public virtual void EjecutarCodigoPOST(BDDataContext DC)
        {
        }

        // Devuelve todos los errores producidos
        public List<String> DaListaMensajes()
        {
            // Returns the live list, so changes made by the caller affect the stored messages.
            return _ListaMensajes;
        }

        // Lista con los mensajes producidos
        internal List<String> _ListaMensajes = new List<string>();
    }
}
