namespace torneTec.Common.Foundation.BasicDataStructureInterfaces
{
    // Functor: a function delegate whose last type argument is the return type.
    public delegate R Functor<R>();
    public delegate R Functor<A1, R>(A1 a1);
    public delegate R Functor<A1, A2, R>(A1 a1, A2 a2);
    public delegate R Functor<A1, A2, A3, R>(A1 a1, A2 a2, A3 a3);
    public delegate R Functor<A1, A2, A3, A4, R>(A1 a1, A2 a2, A3 a3, A4 a4);
    public delegate R Functor<A1, A2, A3, A4, A5, R>(A1 a1, A2 a2, A3 a3, A4 a4, A5 a5);
    public delegate R Functor<A1, A2, A3, A4, A5, A6, R>(A1 a1, A2 a2, A3 a3, A4 a4, A5 a5, A6 a6);

    // VoidFunctor: a procedure delegate.
    public delegate void VoidFunctor();
    public delegate void VoidFunctor<A1>(A1 a1);
    public delegate void VoidFunctor<A1, A2>(A1 a1, A2 a2);
    public delegate void VoidFunctor<A1, A2, A3>(A1 a1, A2 a2, A3 a3);
    public delegate void VoidFunctor<A1, A2, A3, A4>(A1 a1, A2 a2, A3 a3, A4 a4);

    // FunctorO: a function delegate whose first parameter is an out parameter; the return type is last.
    public delegate R FunctorO<O, A1, R>(out O o, A1 a1);
    public delegate R FunctorO<O, A1, A2, A3, R>(out O o, A1 a1, A2 a2, A3 a3);
}
